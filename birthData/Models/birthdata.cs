/*
 * Plain data classes for birth records, the short numerology input, atlas places, the signed-in
 * user, and match pairs. They are serialized with Newtonsoft JSON into device files, Preferences,
 * Application.Current.Properties and server requests, so renaming a property changes the stored
 * and sent JSON.
 */
using System;

namespace birthData.Models
{
    /// <summary>
    /// One birth record. Date and time parts hold integers as strings; Lattitude and Longitude hold
    /// "28.40N" forms, TimeZone "5.30" and Zone the zone meridian ("82.30E").
    /// </summary>
    public class birthdata
    {
        public string Userid { get; set; }
        public string Token { get; set; }
        public string apisecretkey { get; set; }
        public string clientid { get; set; }
        /// <summary>
        /// The identity of a record, together with the group it belongs to in the folders file.
        /// </summary>
        public string birthdataId { get; set; }
        public string catid { get; set; }
        public string fileName { get; set; }
        /// <summary>0 new, 1 edited, 2 delete requested.</summary>
        public int status { get; set; }
        /// <summary>
        /// The time of the record's last local change.
        /// </summary>
        public DateTime lastUpdatedt { get; set; }
        public string PhotoUrl { get; set; }

        public string Name { get; set; }
        public string gender { get; set; }
        public string Date { get; set; }
        public string Month { get; set; }
        public string Year { get; set; }
        public string Hour { get; set; }
        public string Minutes { get; set; }
        public string Seconds { get; set; }
        public string Place { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        /// <summary>
        /// setDefaultBirthdata fills this from the place's latitude followed by its sign, as in
        /// "28.36N".
        /// </summary>
        public string Lattitude { get; set; }
        public string Longitude { get; set; }
        public string TimeZone { get; set; }
        public string Zone { get; set; }
        /// <summary>
        /// A war-time correction made of hour, minute and sign. A new default record sets it to
        /// "0", "0" and "+".
        /// </summary>
        public string WarTimeHour { get; set; }
        public string WarTimeMin { get; set; }
        public string WartimeSign { get; set; }
        /// <summary>
        /// Filled from clsAppSettings.Ayanamsha and rahuketu when a default record is built.
        /// </summary>
        public int ayanmasa { get; set; }
        public bool truerahuketu { get; set; }

        /// <summary>
        /// The moment and place used for a transit chart, kept apart from the birth moment and
        /// place.
        /// </summary>
        public string TransitDate { get; set; }
        public string TransitMonth { get; set; }
        public string TransitYear { get; set; }
        public string TransitHour { get; set; }
        public string TransitMinutes { get; set; }
        public string TransitSeconds { get; set; }
        public string TransitLattitude { get; set; }
        public string TransitLongitude { get; set; }
        public string TransitTimeZone { get; set; }
        public string TransitPlace { get; set; }
        public string TransitCountry { get; set; }

        /// <summary>
        /// Personal details of the person and their family.
        /// </summary>
        public string Email { get; set; }
        public string Phone { get; set; }
        public string FatherName { get; set; }
        public string MotherName { get; set; }
        public string GrandFather { get; set; }
        public string GrandMother { get; set; }
        public string Gotra { get; set; }
        public string Cast { get; set; }

        /// <summary>
        /// The parts are not padded. For example, Date "5", Month "3" and Year "2000" give
        /// "5/3/2000", which clsGen.converttoDatetime reads as day-first.
        /// </summary>
        public string dob => Date + "/" + Month + "/" + Year;
        /// <summary>
        /// For example, "7:4:0", which converttoDatetime accepts.
        /// </summary>
        public string tob => Hour + ":" + Minutes + ":" + Seconds;

        /// <summary>
        /// Every member is a string, int, bool or DateTime, so changing a field of the copy does
        /// not touch the original.
        /// </summary>
        public birthdata ShallowCopy() => (birthdata)MemberwiseClone();
    }

    /// <summary>The short input of the numerology and chart routes.</summary>
    public class bdshort
    {
        /// <summary>
        /// getNumeroData fills only the name, date parts and gender from the current record. The
        /// time parts stay "0".
        /// </summary>
        public string Name { get; set; }
        /// <summary>"0" male, "1" female.</summary>
        public string gender { get; set; }
        public string Date { get; set; }
        public string Month { get; set; }
        public string Year { get; set; }
        public string Hour { get; set; }
        public string Minutes { get; set; }
        public string Seconds { get; set; }
        public string Place { get; set; }
        public string Lattitude { get; set; }
        public string Longitude { get; set; }
        public string TimeZone { get; set; }
        /// <summary>
        /// getnumPRedictionres sets this from clsApi before posting.
        /// </summary>
        public string MyAPIKey { get; set; }
        public bool blnUseChaldean { get; set; }
        public bool blnYasVowel { get; set; }
    }

    /// <summary>A place of the atlas, as searchplace hands it on.</summary>
    public class placeList
    {
        /// <summary>
        /// Latitude and longitude keep the value and its sign in separate fields; birthdata joins
        /// them into one string.
        /// </summary>
        public string placename { get; set; }
        public string cityname { get; set; }
        public string statename { get; set; }
        public string country { get; set; }
        public string latitude { get; set; }
        public string latsign { get; set; }
        public string longitude { get; set; }
        public string longsign { get; set; }
        /// <summary>
        /// A value such as "5.30", and zone is the meridian with zonesign, as in "82.30" and "E".
        /// </summary>
        public string Timezone { get; set; }
        public string zone { get; set; }
        public string zonesign { get; set; }
        public string wtHour { get; set; }
        public string wtMinute { get; set; }
        public string wtSign { get; set; }
    }

    /// <summary>
    /// Stored as JSON under the Preferences key "LoginCredential". After a successful first
    /// download, lastSyncedDate is set to the current time and the record is written back there.
    /// </summary>
    public class clsUserDetails
    {
        public string Userid { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string password { get; set; }
        public string Token { get; set; }
        public string sessionid { get; set; }
        public string device_id { get; set; }
        public string device_name { get; set; }
        public string appkey { get; set; }
        public string AppVersion { get; set; }
        public DateTime logindate { get; set; }
        public DateTime logoutdate { get; set; }
        public DateTime startdate { get; set; }
        public DateTime lastSyncedDate { get; set; }
        public bool loginStatus { get; set; }
        public bool exitType { get; set; }
    }

    /// <summary>The two persons of a match: M* the male's birth data, F* the female's.</summary>
    public class clsBirthdataMM
    {
        /// <summary>
        /// The same fields as birthdata, repeated once for each person.
        /// </summary>
        public string MName { get; set; }
        public string MDate { get; set; }
        public string MMonth { get; set; }
        public string MYear { get; set; }
        public string MHour { get; set; }
        public string MMinutes { get; set; }
        public string MSeconds { get; set; }
        public string MPlace { get; set; }
        public string MLattitude { get; set; }
        public string MLongitude { get; set; }
        public string MTimeZone { get; set; }
        public string MWarTimeHour { get; set; }
        public string MWarTimeMin { get; set; }
        public string MWartimeSign { get; set; }
        public int Mayanmasa { get; set; }
        public bool Mtruerahuketu { get; set; }
        public string FName { get; set; }
        public string FDate { get; set; }
        public string FMonth { get; set; }
        public string FYear { get; set; }
        public string FHour { get; set; }
        public string FMinutes { get; set; }
        public string FSeconds { get; set; }
        public string FPlace { get; set; }
        public string FLattitude { get; set; }
        public string FLongitude { get; set; }
        public string FTimeZone { get; set; }
        public string FWarTimeHour { get; set; }
        public string FWarTimeMin { get; set; }
        public string FWartimeSign { get; set; }
        public int Fayanmasa { get; set; }
        public bool Ftruerahuketu { get; set; }
        public string MyAPIKey { get; set; }
        /// <summary>
        /// The moment used for the transit part of a match.
        /// </summary>
        public DateTime transitTime { get; set; }
    }

    /// <summary>One numerology prediction row of the server's reply.</summary>
    public class clsnumprediction
    {
        /// <summary>
        /// The identifier of one prediction row and its text.
        /// </summary>
        public string id { get; set; }
        public string prediction { get; set; }
    }

    /// <summary>
    /// A date held as three string parts.
    /// </summary>
    public class clsDateTime
    {
        public string Date { get; set; }
        public string Month { get; set; }
        public string Year { get; set; }
    }

    /// <summary>
    /// The account fields for the routes that need only the user and the client.
    /// </summary>
    public class bdUserDetails
    {
        public string Userid { get; set; }
        public string apisecretkey { get; set; }
        public string clientid { get; set; }
    }
}

namespace birthData.Models
{
    /// <summary>The panchang reply shown by PanchangDetails.</summary>
    public class ResponsePanchang_Details
    {
    }
}
