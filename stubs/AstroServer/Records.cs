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
                        // Deleted on the device while offline: deleted for every device.
                        if ((int?)record["status"] == 2)
                            record["status"] = 3;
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

            // Deleted on the device: deleted for every device.
            app.MapPost("/bd/editStatus", async (HttpRequest request) =>
            {
                var record = (JObject)await Store.Body(request);
                string userid = Authorised(store, (string)record["Userid"], (string)record["Token"]);
                if (userid == null)
                    return Store.Json(new { Message = "Invalid User" });
                bool found = SetStatus(store, userid, new[] { (string)record["birthdataId"] }, 3);
                return found ? Results.Text("Deleted") : Store.Json(new { Message = "Birthdata Not Found" });
            });

            // A delete request from another client: the record is marked, and each device asks its user.
            app.MapPost("/bd/Del", async (HttpRequest request) =>
            {
                var records = ((JArray)await Store.Body(request)).Cast<JObject>().ToList();
                string userid = (string)records.FirstOrDefault()?["Userid"];
                bool found = userid != null && SetStatus(store, userid, records.Select(r => (string)r["birthdataId"]), 2);
                return found ? Results.Text("Delete Requested") : Store.Json(new { Message = "Birthdata Not Found" });
            });

            // The device's answer to delete requests: confirmed (deleted), or restored.
            app.MapPost("/bd/confirmDelete", async (HttpRequest request) => Answer(store, await Store.Body(request), 3, "Deleted"));
            app.MapPost("/bd/restoreBD", async (HttpRequest request) => Answer(store, await Store.Body(request), 1, "Restored"));

            app.MapPost("/bd/DelMultiple", async (HttpRequest request) =>
            {
                var rows = ((JArray)await Store.Body(request)).Cast<JObject>().ToList();
                string userid = (string)rows.FirstOrDefault()?["Userid"];
                if (userid == null)
                    return Store.Json(new List<JObject>());
                SetStatus(store, userid, rows.Where(r => (int?)r["status"] == 2 && (bool?)r["update"] == true).Select(r => (string)r["Id"]), 3);
                return Store.Json(Live(store, userid));
            });

            // The API clients' routes (the records of the user the request names).
            app.MapPost("/bd/getall", async (HttpRequest request) =>
            {
                string userid = Store.Text(await Store.Body(request), "Userid");
                return string.IsNullOrEmpty(userid) ? Store.Json(new { Message = "Invalid User" }) : Store.Json(Live(store, userid));
            });
            app.MapPost("/bd/saveupdate", async (HttpRequest request) => Results.Text(Save(store, await Store.Body(request)) == null ? "Invalid User" : "Saved"));
            app.MapPost("/bd/savelstbd", async (HttpRequest request) =>
            {
                string userid = Save(store, await Store.Body(request));
                return userid == null ? Store.Json(new { Message = "Invalid User" }) : Store.Json(Live(store, userid));
            });
        }

        static string Save(Store store, JToken body)
        {
            var records = ((JArray)body).Cast<JObject>().ToList();
            string userid = (string)records.FirstOrDefault()?["Userid"];
            if (string.IsNullOrEmpty(userid))
                return null;
            store.Update<List<JObject>>("records-" + userid, all =>
            {
                foreach (var record in records)
                {
                    if (string.IsNullOrEmpty((string)record["birthdataId"]))
                        record["birthdataId"] = Guid.NewGuid().ToString("N");
                    record["Userid"] = userid;
                    foreach (var key in new[] { "apisecretkey", "clientid", "Token" })
                        record.Remove(key);
                    all.RemoveAll(r => (string)r["birthdataId"] == (string)record["birthdataId"]);
                    all.Add(record);
                }
                return all;
            });
            return userid;
        }

        static IResult Answer(Store store, JToken body, int status, string done)
        {
            var records = ((JArray)body).Cast<JObject>().ToList();
            string userid = (string)records.FirstOrDefault()?["Userid"];
            bool found = userid != null && SetStatus(store, userid, records.Select(r => (string)r["birthdataId"]), status);
            return found ? Results.Text(done) : Store.Json(new { Message = "Birthdata Not Found" });
        }

        /// <summary>Sets the status of the user's records with those ids; false when none was found.</summary>
        static bool SetStatus(Store store, string userid, IEnumerable<string> ids, int status)
        {
            var wanted = new HashSet<string>(ids.Where(i => i != null));
            bool found = false;
            store.Update<List<JObject>>("records-" + userid, records =>
            {
                foreach (var record in records.Where(r => wanted.Contains((string)r["birthdataId"])))
                {
                    record["status"] = status;
                    record["lastUpdatedt"] = DateTime.Now;
                    found = true;
                }
                return records;
            });
            return found;
        }

        static List<JObject> Live(Store store, string userid) => store.Read<List<JObject>>("records-" + userid).Where(r => (int?)r["status"] != 3).ToList();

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
