/*
 * Static state and helpers shared across pages. The signed-in user is kept as JSON under the
 * Preferences key "LoginCredential". The current chart's birth record is kept as a JSON string in
 * Application.Current.Properties["bd"], which setDefaultBirthdata writes and getCurrnetbirthdata
 * reads back. Other helpers parse and format day-first dates, pick planet colours and translated
 * names, and read the device's saved records from the file path that clsAPIbirthdatamethods sets.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using birthData.AstroClasses;
using birthData.Interfaces;
using birthData.Models;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace birthData.Gen_Classes
{
    /// <summary>
    /// App-wide state (login, connection) and the small helpers the pages share.
    /// </summary>
    public static class clsGen
    {
        public static string appname = "Kundli Chakra";
        public static bool NetConnected { get; set; }
        public static bool isUserLogin { get; set; }
        public static string Token;
        public static string sessionid;
        public static string userid;
        public static string daysRemaining;
        public static Color headingColor = Color.FromHex("#0068eb");
        /// <summary>
        /// The invariant-culture English month names, which are used as translation keys. The array
        /// has 13 entries, and the last one is empty.
        /// </summary>
        public static string[] monthname = CultureInfo.InvariantCulture.DateTimeFormat.MonthNames;
        // In the order of Models.language.
        public static string[] countryCode = { "US", "IN", "IN", "IN", "IN", "IN", "IN", "IN", "IN", "IN", "IN", "FR", "DE", "PK" };
        /// <summary>
        /// Read in parallel with countryCode at the same index. For example, index 1 pairs "hi"
        /// with "IN".
        /// </summary>
        public static string[] languageCode = { "en", "hi", "pa", "gu", "mr", "bn", "or", "kn", "ml", "ta", "te", "fr", "de", "ur" };

        /// <summary>The stored login of the signed-in user, or null when nobody is signed in.</summary>
        public static clsUserDetails getLoginCredential()
        {
            string login = Preferences.Get("LoginCredential", "");
            // An empty stored value means no one is signed in.
            if (string.IsNullOrEmpty(login))
                return null;
            try
            {
                return JsonConvert.DeserializeObject<clsUserDetails>(login);
            }
            catch (JsonException)
            {
                // A stored value that is not valid JSON is treated as signed out instead of
                // throwing.
                return null;
            }
        }

        /// <summary>
        /// Guards the reads of Properties below, because indexing a missing key throws.
        /// </summary>
        public static bool CheckPropertiesContains(string key) => Application.Current.Properties.ContainsKey(key);

        /// <summary>
        /// Removes every double quote and backslash, then trims. For example, "\"ok\"" becomes ok.
        /// </summary>
        public static string removeSpecialCharacter(string str) => str.Replace("\"", "").Replace("\\", "").Trim();

        /// <summary>Asks for the storage permission when it is not granted yet.</summary>
        public static async Task<bool> checkPermission()
        {
            // The permission request is shown only when the permission is not already granted.
            var status = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
            if (status != PermissionStatus.Granted)
                status = await Permissions.RequestAsync<Permissions.StorageWrite>();
            return status == PermissionStatus.Granted;
        }

        /// <summary>A day-first date ("dd-MM-yyyy" or "d/M/yyyy"; an ISO "yyyy-MM-dd ..." also) at the time "H:m:s".</summary>
        public static DateTime converttoDatetime(string date, string time)
        {
            // Any time part after a space is dropped, and both '-' and '/' count as separators.
            // When the first part has four digits the date is year-first, so reversing it gives
            // day, month, year. For example, "2000-01-15 00:00:00" becomes 15, 01, 2000, while
            // "15/1/2000" stays as it is.
            string[] d = date.Split(' ')[0].Split('-', '/');
            if (d[0].Length == 4)
                Array.Reverse(d);
            string[] t = time.Split(':');
            // Seconds default to 0 when the time is "H:m". A date with fewer than three parts, or
            // a time with fewer than two, throws.
            return new DateTime(Convert.ToInt32(d[2]), Convert.ToInt32(d[1]), Convert.ToInt32(d[0]),
                Convert.ToInt32(t[0]), Convert.ToInt32(t[1]), t.Length > 2 ? Convert.ToInt32(t[2]) : 0);
        }

        /// <summary>
        /// The range is half-open: a date equal to end falls outside it.
        /// </summary>
        public static bool dateFallsBetween(DateTime date, DateTime start, DateTime end) => date >= start && date < end;

        /// <summary>
        /// The year is not padded. For example, ("5","3","2000","7","4","0") gives "05/03/2000
        /// 07:04:00".
        /// </summary>
        public static string getDateTime(string d, string m, string y, string h, string mi, string s)
            => d.PadLeft(2, '0') + "/" + m.PadLeft(2, '0') + "/" + y + " " + h.PadLeft(2, '0') + ":" + mi.PadLeft(2, '0') + ":" + s.PadLeft(2, '0');

        /// <summary>The colour of a planet (by its index, 0 = Ascendant) in the current settings.</summary>
        public static Color getPlanetColor(string planetIndex)
        {
            // An index that is not a number, or that is outside arrColor, gives black.
            if (int.TryParse(planetIndex, out int i) && i >= 0 && i < clsAppSettings.arrColor.Length)
                return clsAppSettings.arrColor[i];
            return Color.Black;
        }

        /// <summary>The planet's name in the current language.</summary>
        public static string getPlnetLangwise(int planet, bool shortName)
            => clsLanguage.getLanguageString(clsAstroCalc.getPlanetNames(shortName)[planet]);

        /// <summary>The numerology input: the last one entered, else the current birth data, else a default.</summary>
        public static bdshort getNumeroData()
        {
            // This entry is stored as a bdshort object rather than JSON, so it is cast directly.
            if (CheckPropertiesContains("NumerologyInput"))
                return (bdshort)Application.Current.Properties["NumerologyInput"];
            // When a current record exists, only the name, date and gender are copied from it
            // below, so the time fields keep these zeros.
            var numero = new bdshort { Name = "Arun Mehta", Date = "01", Month = "01", Year = "2000", gender = "Male", Hour = "0", Minutes = "0", Seconds = "0" };
            if (CheckPropertiesContains("bd"))
            {
                var bd = JsonConvert.DeserializeObject<birthdata>(Application.Current.Properties["bd"].ToString());
                numero.Name = bd.Name;
                numero.Date = bd.Date;
                numero.Month = bd.Month;
                numero.Year = bd.Year;
                numero.gender = bd.gender;
            }
            return numero;
        }

        /// <summary>The birth data of the current chart: Properties["bd"], else the one clsAstroCalc holds.</summary>
        public static birthdata getCurrnetbirthdata()
        {
            // An empty or null stored record counts as absent and falls back to clsAstroCalc.
            if (CheckPropertiesContains("bd") && !string.IsNullOrEmpty(Application.Current.Properties["bd"]?.ToString()))
                return JsonConvert.DeserializeObject<birthdata>(Application.Current.Properties["bd"].ToString());
            return clsAstroCalc.currentBirthdta;
        }

        /// <summary>Stores a default birth record (now, at the default place) as the current one.</summary>
        public static void setDefaultBirthdata()
        {
            // The current time is read once, so that the date and time parts agree with each
            // other.
            DateTime now = DateTime.Now;
            placeList place = GetDefaultPlace();
            var bd = new birthdata
            {
                Name = "Default", gender = "Male",
                Date = now.Day.ToString(), Month = now.Month.ToString(), Year = now.Year.ToString(),
                Hour = now.Hour.ToString(), Minutes = now.Minute.ToString(), Seconds = now.Second.ToString(),
                Place = place.placename, Country = place.country,
                Lattitude = place.latitude + place.latsign, Longitude = place.longitude + place.longsign, TimeZone = place.Timezone,
                WarTimeHour = "0", WarTimeMin = "0", WartimeSign = "+",
                ayanmasa = clsAppSettings.Ayanamsha, truerahuketu = clsAppSettings.rahuketu,
            };
            // Stored as JSON, the form that getCurrnetbirthdata and getNumeroData read back.
            // Latitude comes out as "28.36N" from value plus sign.
            Application.Current.Properties["bd"] = JsonConvert.SerializeObject(bd);
        }

        /// <summary>The place saved as default in Preferences "DefaultPlace", else New Delhi.</summary>
        public static placeList GetDefaultPlace()
        {
            // The saved default place is a placeList serialized to JSON.
            string saved = Preferences.Get("DefaultPlace", "");
            if (!string.IsNullOrEmpty(saved))
                return JsonConvert.DeserializeObject<placeList>(saved);
            return new placeList
            {
                placename = "New Delhi", cityname = "New Delhi", statename = "Delhi", country = "India",
                latitude = "28.36", latsign = "N", longitude = "77.12", longsign = "E",
                Timezone = "5.30", zone = "82.30", zonesign = "E", wtHour = "0", wtMinute = "0", wtSign = "+",
            };
        }

        /// <summary>The birth records kept on this device.</summary>
        public static List<birthdata> getExistingbdList()
        {
            // An empty path means the user's data folder has not been set up yet, and both that
            // case and a missing file give an empty list.
            if (string.IsNullOrEmpty(clsAPIbirthdatamethods.birthdatafile) || !File.Exists(clsAPIbirthdatamethods.birthdatafile))
                return new List<birthdata>();
            // A file holding JSON null also gives an empty list.
            return JsonConvert.DeserializeObject<List<birthdata>>(File.ReadAllText(clsAPIbirthdatamethods.birthdatafile)) ?? new List<birthdata>();
        }

        /// <summary>
        /// When no loading service is registered, this and stopindicator do nothing.
        /// </summary>
        public static void startindicator() => DependencyService.Get<ILoadingPageService>()?.ShowLoadingPage();

        public static void stopindicator() => DependencyService.Get<ILoadingPageService>()?.HideLoadingPage();
    }
}
