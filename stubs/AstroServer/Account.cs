/*
 * Registers the sign-in, registration, messaging, first-run, store-page and question routes on the
 * given app, keeping user records in the store under "users", keyed by the trimmed, lower-cased
 * email. Each change goes through store.Update with a lambda that edits and returns the dictionary
 * or list. The outcome leaves that lambda through captured locals (added, reply, failure, changed,
 * found). Login returns a deep clone of the stored user, so the reply is a separate object from
 * the stored record. Messages and questions are appended whole, as received, to the "messages" and
 * "questions" lists.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AstroServer
{
    /// <summary>
    /// Sign-in, registration, trial and the app's general routes. Sign-in is a plain stand-in over the users
    /// registered through it; the trial (licence) route always refuses; the store page reports the version
    /// the stand-in is set to (by default the app's own, STANDIN_STORE_VERSION).
    /// </summary>
    public static class Account
    {
        static string storeVersion = Environment.GetEnvironmentVariable("STANDIN_STORE_VERSION") ?? "1.0";

        public static void Map(WebApplication app, Store store)
        {
            app.MapPost("/loginregister/TrialMode", () => Results.Text("Login Mandatory"));

            app.MapPost("/loginregister/register", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                string email = Store.Text(body, "Email")?.Trim().ToLowerInvariant();
                string password = Store.Text(body, "password");
                if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password) || string.IsNullOrWhiteSpace(Store.Text(body, "Name")))
                    return Results.Text("Name, Email and Password Required");
                bool added = false;
                store.Update<Dictionary<string, JObject>>("users", users =>
                {
                    if (users.ContainsKey(email))
                        return users;
                    users[email] = new JObject
                    {
                        ["Userid"] = "U" + (users.Count + 1001),
                        ["Name"] = Store.Text(body, "Name").Trim(),
                        ["Email"] = email,
                        ["Phone"] = Store.Text(body, "Phone") ?? "",
                        ["password"] = password,
                    };
                    added = true;
                    return users;
                });
                return Results.Text(added ? "Registered Successfully" : "User Already Registered");
            });

            app.MapPost("/loginregister/login", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                string email = Store.Text(body, "Email")?.Trim().ToLowerInvariant() ?? "";
                JObject reply = null;
                string failure = null;
                store.Update<Dictionary<string, JObject>>("users", users =>
                {
                    if (!users.TryGetValue(email, out var user))
                        failure = "Login Failed: User Not Registered";
                    else if ((string)user["password"] != Store.Text(body, "password"))
                        failure = "Invalid Credentials";
                    else
                    {
                        if (user["Token"] == null)
                            user["Token"] = Guid.NewGuid().ToString("N");
                        user["sessionid"] = Guid.NewGuid().ToString("N");
                        user["device_id"] = Store.Text(body, "device_id");
                        user["device_name"] = Store.Text(body, "device_name");
                        user["AppVersion"] = Store.Text(body, "AppVersion");
                        user["logindate"] = DateTime.Now;
                        user["loginStatus"] = true;
                        if (user["lastSyncedDate"] == null)
                            user["lastSyncedDate"] = DateTime.MinValue;
                        reply = (JObject)user.DeepClone();
                    }
                    return users;
                });
                return failure != null ? Results.Text(failure) : Store.Json(reply);
            });

            app.MapPost("/loginregister/chkuser", async (HttpRequest request) =>
            {
                string email = Store.Text(await Store.Body(request), "Email")?.Trim().ToLowerInvariant() ?? "";
                return Results.Text(store.Users().ContainsKey(email) ? "true" : "false");
            });

            app.MapPost("/loginregister/changepass", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                string email = Store.Text(body, "Email")?.Trim().ToLowerInvariant() ?? "";
                string password = Store.Text(body, "password");
                bool changed = false;
                store.Update<Dictionary<string, JObject>>("users", users =>
                {
                    if (users.TryGetValue(email, out var user) && !string.IsNullOrEmpty(password))
                    {
                        user["password"] = password;
                        changed = true;
                    }
                    return users;
                });
                return Results.Text(changed ? "Successfull" : "User Not Found");
            });

            app.MapPost("/loginregister/changeSessionStatus", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                string session = Store.Text(body, "sessionid");
                bool found = false;
                store.Update<Dictionary<string, JObject>>("users", users =>
                {
                    foreach (var user in users.Values.Where(u => session != null && (string)u["sessionid"] == session))
                    {
                        user["loginStatus"] = Store.Text(body, "loginStatus") == "True";
                        user["logoutdate"] = Store.Text(body, "logoutdate");
                        user["exitType"] = Store.Text(body, "exitType") == "True";
                        found = true;
                    }
                    return users;
                });
                return Results.Text(found ? "true" : "false");
            });

            app.MapPost("/message/send", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                if (string.IsNullOrWhiteSpace(Store.Text(body, "msg")) || string.IsNullOrWhiteSpace(Store.Text(body, "email")))
                    return Results.Text("false");
                store.Update<List<JToken>>("messages", messages => { messages.Add(body); return messages; });
                return Results.Text("true");
            });

            // The language table: no real translations here, each language's text is built from the key.
            app.MapPost("/gen/getFirstRunData", () =>
            {
                string[] languages = { "English", "Hindi", "Punjabi", "Gujarati", "Marathi", "Bengali", "Oriya", "Kannad", "Malayalam", "Tamil", "Telegu", "French", "German", "Urdu" };
                var keys = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "language-keys.txt")).Where(k => k.Length > 0);
                var table = keys.Select(key =>
                {
                    var row = new JObject { ["English"] = key };
                    foreach (var language in languages.Skip(1))
                        row[language] = key.Trim().Length == 0 ? key : key + " (" + language + ")";
                    return row;
                });
                var wartime = new JObject { ["CountryDetails"] = "[]", ["CountryCorr"] = "[]", ["PlaceCorr"] = "[]", ["ZoneCorr"] = "[]", ["decKey"] = "" };
                return Store.Json(new Dictionary<string, string>
                {
                    ["Language"] = JsonConvert.SerializeObject(table),
                    ["Wartime"] = wartime.ToString(Formatting.None),
                });
            });

            // The Play Store's details page, as much of it as the app reads: the "Current Version" block.
            app.MapGet("/store/apps/details", (string id) => Results.Content(
                "<html><body><h1>" + WebUtility(id) + "</h1><div class=\"hAyfc\"><div class=\"BgcNfc\">Current Version</div>" +
                "<span class=\"htlgb\"><div class=\"IQ1z0d\"><span class=\"htlgb\">" + storeVersion + "</span></div></span></div></body></html>",
                "text/html"));

            // Asking a question: its price, the subjects and questions offered, and the question itself (kept).
            app.MapPost("/askQuestion/AskAmt", () => Store.Json(new Dictionary<string, string> { ["AskAmnt"] = "500", ["DiscountAmnt"] = "400" }));
            app.MapPost("/askQuestion/getCategories", () => Store.Json(new[]
            {
                new { subjecteng = "Career", topics = new[] { new { topiceng = "When will I get a job?" }, new { topiceng = "Is business good for me?" } } },
                new { subjecteng = "Marriage", topics = new[] { new { topiceng = "When will I marry?" }, new { topiceng = "How will my married life be?" } } },
                new { subjecteng = "Health", topics = new[] { new { topiceng = "How will my health be this year?" } } },
            }));
            app.MapPost("/askQuestion/ask", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                if (string.IsNullOrWhiteSpace(Store.Text(body, "msg")))
                    return Results.Text("false");
                store.Update<List<JToken>>("questions", questions => { questions.Add(body); return questions; });
                return Results.Text("true");
            });

            // For tests: the version the store page reports.
            app.MapPost("/standin/storeversion", (string version) =>
            {
                storeVersion = version;
                return Results.Text(storeVersion);
            });
        }

        static string WebUtility(string text) => System.Net.WebUtility.HtmlEncode(text ?? "");
    }
}
