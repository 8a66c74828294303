using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AstroServer
{
    /// <summary>What the stand-in keeps: JSON files in its data folder, one per kind of thing.</summary>
    public class Store
    {
        readonly string folder;
        readonly object gate = new object();

        public Store(string folder) => this.folder = folder;

        public string Folder => folder;

        /// <summary>Reads a file, lets change change it, and writes it back, all under one lock.</summary>
        public T Update<T>(string name, Func<T, T> change) where T : new()
        {
            lock (gate)
            {
                var path = Path.Combine(folder, name + ".json");
                var value = File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : new T();
                value = change(value);
                File.WriteAllText(path, JsonConvert.SerializeObject(value, Formatting.Indented));
                return value;
            }
        }

        public T Read<T>(string name) where T : new() => Update<T>(name, v => v);

        /// <summary>The users registered through the stand-in, by lower-case email.</summary>
        public Dictionary<string, JObject> Users() => Read<Dictionary<string, JObject>>("users");

        public static async Task<JToken> Body(HttpRequest request)
        {
            using var reader = new StreamReader(request.Body);
            var text = await reader.ReadToEndAsync();
            return string.IsNullOrWhiteSpace(text) ? new JObject() : JToken.Parse(text);
        }

        public static string Text(JToken body, string name)
        {
            if (body is not JObject obj)
                return null;
            var property = obj.Properties().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
            return property?.Value.Type == JTokenType.Null ? null : property?.Value.ToString();
        }

        public static IResult Json(object value) => Results.Text(JsonConvert.SerializeObject(value), "application/json");
    }
}
