using System;
using System.Collections.Generic;
using birthData.Models;
using Newtonsoft.Json;

namespace birthData.AstroClasses
{
    /// <summary>
    /// The current chart (as the server computed it) and the app's own astrology helpers over it.
    /// Planet indexes: 0 Ascendant, 1 Sun, 2 Moon, 3 Mars, 4 Mercury, 5 Jupiter, 6 Venus, 7 Saturn,
    /// 8 Rahu, 9 Ketu, 10 Uranus, 11 Neptune, 12 Pluto. Rashi and nakshatra indexes are 0-based.
    /// </summary>
    public class clsAstroCalc
    {
        public static birthdata currentBirthdta;
        /// <summary>Raw sidereal longitudes by planet index; null while no chart has been computed.</summary>
        public static double[] pp;
        /// <summary>House cusps.</summary>
        public static double[] ppF2;
        public static int[,] varga;
        public static List<Dictionary<string, string>> lagnachart;
        public static int Tithi;

        public static string[] unitsMap = { "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten", "Eleven", "Twelve" };

        static readonly string[] planetNames = { "Asc", "Sun", "Moon", "Mars", "Mercury", "Jupiter", "Venus", "Saturn", "Rahu", "Ketu", "Uranus", "Neptune", "Pluto" };
        static readonly string[] planetShortNames = { "As", "Su", "Mo", "Ma", "Me", "Ju", "Ve", "Sa", "Ra", "Ke", "Ur", "Ne", "Pl" };
        static readonly string[] rashiNames = { "Aries", "Taurus", "Gemini", "Cancer", "Leo", "Virgo", "Libra", "Scorpio", "Sagittarius", "Capricorn", "Aquarius", "Pisces" };
        static readonly string[] rashiShortNames = { "Ar", "Ta", "Ge", "Cn", "Le", "Vi", "Li", "Sc", "Sg", "Cp", "Aq", "Pi" };
        static readonly string[] nakNames = { "Ashwini", "Bharani", "Krittika", "Rohini", "Mrigashira", "Ardra", "Punarvasu", "Pushya", "Ashlesha", "Magha", "Purva Phalguni", "Uttara Phalguni", "Hasta", "Chitra", "Swati", "Vishakha", "Anuradha", "Jyeshtha", "Mula", "Purva Ashadha", "Uttara Ashadha", "Shravana", "Dhanishta", "Shatabhisha", "Purva Bhadrapada", "Uttara Bhadrapada", "Revati" };
        static readonly string[] nakShortNames = { "Ash", "Bha", "Kri", "Roh", "Mri", "Ard", "Pun", "Pus", "Asl", "Mag", "PPh", "UPh", "Has", "Chi", "Swa", "Vis", "Anu", "Jye", "Mul", "PAs", "UAs", "Shr", "Dha", "Sha", "PBh", "UBh", "Rev" };

        /// <summary>
        /// Makes the chart of bd the current one from the server's Horo/getbasicval reply (values are JSON:
        /// ppraw, ppF2, varga, lagnachartdetailed, Tithi), as popQuickKundli does.
        /// </summary>
        public static void setBasicValues(birthdata bd, Dictionary<string, string> data)
        {
            pp = JsonConvert.DeserializeObject<double[]>(data["ppraw"]);
            ppF2 = JsonConvert.DeserializeObject<double[]>(data["ppF2"]);
            varga = JsonConvert.DeserializeObject<int[,]>(data["varga"]);
            lagnachart = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(data["lagnachartdetailed"]);
            Tithi = Convert.ToInt32(data["Tithi"]);
            currentBirthdta = bd;
        }

        public static string[] getPlanetNames(bool shortName = false) => (string[])(shortName ? planetShortNames : planetNames).Clone();

        public static string[] getPlanetNamesFull()
        {
            var names = getPlanetNames();
            names[0] = "Ascendant";
            return names;
        }

        public static string[] getRashiNames(bool shortName = false) => (string[])(shortName ? rashiShortNames : rashiNames).Clone();

        public static string[] getNakNames() => (string[])nakNames.Clone();

        /// <summary>The nakshatra names in their short, report form.</summary>
        public static string[] getNakNamesR() => (string[])nakShortNames.Clone();

        public List<Dictionary<string, string>> getpp(double[] pp, bool withExtra) => throw new NotImplementedException("planet positions: horoscope issue");

        public List<Dictionary<string, string>> getBhavMiddle(double[] ppF2, bool withExtra) => throw new NotImplementedException("house cusps: horoscope issue");

        public string[,] GetAspect(double[] pp) => throw new NotImplementedException("aspects: horoscope issue");

        public static int[] getLalVarsh(int year) => throw new NotImplementedException("Lal Kitab varshphal: horoscope issue");
    }
}
