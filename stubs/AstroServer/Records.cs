using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AstroServer
{
    /// <summary>Each user's birth records and folders, kept for real; the app syncs with them.</summary>
    public static class Records
    {
        public static void Map(WebApplication app, Store store)
        {
            // Body: a JSON array of two JSON texts, the records changed on the device and the user's details.
            // Reply: a JSON array of two texts, a status and {"Groups": folders, "AllBirthdata": records}.
            app.MapPost("/bd/synclocalData", async (HttpRequest request) =>
            {
                var parts = (await Store.Body(request)).ToObject<string[]>();
                var changed = JsonConvert.DeserializeObject<List<JObject>>(parts[0]) ?? new List<JObject>();
                var user = JObject.Parse(parts[1]);
                string userid = Authorised(store, (string)user["Userid"], (string)user["Token"]);
                if (userid == null)
                    return Store.Json(new { Message = "Invalid User" });
                var groups = Groups(store, userid);
                var all = store.Update<List<JObject>>("records-" + userid, records =>
                {
                    foreach (var record in changed)
                    {
                        record["Userid"] = userid;
                        record.Remove("Token");
                        records.RemoveAll(r => (string)r["birthdataId"] == (string)record["birthdataId"]);
                        records.Add(record);
                    }
                    return records;
                });
                var data = new Dictionary<string, string>
                {
                    ["Groups"] = JsonConvert.SerializeObject(groups),
                    ["AllBirthdata"] = JsonConvert.SerializeObject(all),
                };
                return Store.Json(new[] { "1", JsonConvert.SerializeObject(data) });
            });
        }

        /// <summary>The user's folders; a new user starts with one.</summary>
        public static Dictionary<string, string> Groups(Store store, string userid) =>
            store.Update<Dictionary<string, string>>("groups-" + userid, groups =>
            {
                if (groups.Count == 0)
                    groups["1"] = "General";
                return groups;
            });

        /// <summary>The user's id when the token is the one the user last signed in with, else null.</summary>
        public static string Authorised(Store store, string userid, string token)
        {
            var user = store.Users().Values.FirstOrDefault(u => (string)u["Userid"] == userid);
            return user != null && token != null && (string)user["Token"] == token ? userid : null;
        }
    }
}
