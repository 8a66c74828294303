using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using birthData.Models;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace birthData.Gen_Classes
{
    /// <summary>
    /// Where the signed-in user's birth records are kept on the device, and their first download.
    /// birthdatafile holds the records (JSON List of birthdata), birthdatafoldersfile the groups
    /// (JSON Dictionary of id to name).
    /// </summary>
    public static class clsAPIbirthdatamethods
    {
        public static string userdataFolder = "";
        public static string offlineDataFolder = "";
        public static string birthdatafile = "";
        public static string birthdatafoldersfile = "";

        public static void createUserBirthDataFolder(string userid)
        {
            userdataFolder = Path.Combine(FileSystem.AppDataDirectory, "Users", userid ?? "");
            offlineDataFolder = Path.Combine(userdataFolder, "offline");
            Directory.CreateDirectory(offlineDataFolder);
            birthdatafile = Path.Combine(userdataFolder, "birthdata.json");
            birthdatafoldersfile = Path.Combine(userdataFolder, "folders.json");
        }

        /// <summary>
        /// Downloads all the user's records and groups through the sync route (nothing changed
        /// locally yet) and writes both files.
        /// </summary>
        public static void loadDataInFirstRun(clsUserDetails user)
        {
            if (string.IsNullOrEmpty(birthdatafile) || string.IsNullOrEmpty(birthdatafoldersfile))
                createUserBirthDataFolder(user.Userid);
            string recordsFile = birthdatafile, foldersFile = birthdatafoldersfile;
            var request = new string[] { JsonConvert.SerializeObject(new List<birthdata>()), JsonConvert.SerializeObject(user) };
            var response = clsApi.webResponsePost(JsonConvert.SerializeObject(request), "https://api.birthsync.example/bd/synclocalData");
            var groups = new Dictionary<string, string>();
            var records = new List<birthdata>();
            if (clsApi.chkErrstatus(response)[0] == "1")
            {
                var result = JsonConvert.DeserializeObject<string[]>(response);
                var data = JsonConvert.DeserializeObject<Dictionary<string, string>>(result[1]);
                groups = JsonConvert.DeserializeObject<Dictionary<string, string>>(data["Groups"]);
                records = JsonConvert.DeserializeObject<List<birthdata>>(data["AllBirthdata"]).Where(x => x.status != 2 && x.status != 3).ToList();
                user.lastSyncedDate = DateTime.Now;
                Preferences.Set("LoginCredential", JsonConvert.SerializeObject(user));
            }
            File.WriteAllText(recordsFile, JsonConvert.SerializeObject(records));
            File.WriteAllText(foldersFile, JsonConvert.SerializeObject(groups));
        }
    }
}
