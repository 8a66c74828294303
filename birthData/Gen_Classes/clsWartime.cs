using System.Collections.Generic;
using System.IO;
using Xamarin.Essentials;

namespace birthData.Gen_Classes
{
    /// <summary>The war-time and DST correction tables, loaded from the wt.txt asset as they arrive.</summary>
    public static class clsWartime
    {
        public static List<Country_Details> lstCountryDetails = new List<Country_Details>();
        public static List<Correction> lstcorr = new List<Correction>();
        public static List<Country_Places_Correction> lstCountryPlaceCorrection = new List<Country_Places_Correction>();
        public static List<Country_zoneCorrection> lstCountryZoneCorrection = new List<Country_zoneCorrection>();
        public static string DecryptKey;
    }

    public class Country_Details { }

    public class Correction { }

    public class Country_Places_Correction { }

    public class Country_zoneCorrection { }

    /// <summary>Where the downloaded language and war-time tables are kept.</summary>
    public static class clsURLs
    {
        public static string directorypath => Path.Combine(FileSystem.AppDataDirectory, "Data");
        public static string langfilepath => Path.Combine(directorypath, "Language.txt");
        public static string Wartimefile => Path.Combine(directorypath, "Wartime.txt");
    }

    /// <summary>Identifies the app and its user to the general routes.</summary>
    public class clsValidateUser
    {
        public string Userid { get; set; } = clsGen.userid;
        public string Token { get; set; } = clsGen.Token;
        public string appkey { get; set; } = clsApi.appkey;
    }

    public class UpdateInfo
    {
        public System.DateTime UpdateLanguagetime { get; set; }
    }
}
