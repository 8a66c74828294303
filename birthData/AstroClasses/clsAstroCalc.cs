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
        static birthdata current;
        /// <summary>The birth data of the current chart; a new one drops the Lal Kitab predictions cached for the old one.</summary>
        public static birthdata currentBirthdta
        {
            get => current;
            set
            {
                current = value;
                Xamarin.Forms.Application.Current?.Properties.Remove("allPrediction");
                Xamarin.Forms.Application.Current?.Properties.Remove("combinationPrediction");
            }
        }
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

        /// <summary>The lord of each sign (0 Aries .. 11 Pisces).</summary>
        public static readonly int[] SignLord = { 3, 6, 4, 2, 1, 4, 6, 3, 5, 7, 7, 5 };
        /// <summary>Vimshottari lords from Ashwini (repeating every nine nakshatras) and their years.</summary>
        public static readonly int[] NakLord = { 9, 6, 1, 2, 3, 8, 5, 7, 4 };
        public static readonly double[] DashaYears = { 7, 20, 6, 10, 7, 18, 16, 19, 17 };
        // Exaltation signs by planet index (Sun to Ketu); debilitation is the opposite sign.
        static readonly int[] exaltation = { -1, 0, 1, 9, 5, 3, 11, 6, 1, 7 };
        // Combustion orbs from the Sun by planet index (0 where it does not apply).
        static readonly double[] combustion = { 0, 0, 12, 17, 14, 11, 10, 15, 0, 0, 0, 0, 0 };

        const double nakSpan = 360.0 / 27;

        /// <summary>
        /// The KP lords of a longitude: the nakshatra's lord, then its sub-lord and sub-sub-lord (each span
        /// divided among the nine lords from the current one, in proportion to their dasha years).
        /// </summary>
        static int[] lords(double longitude)
        {
            int nak = (int)(longitude / nakSpan);
            int start = nak % 9;
            double within = longitude - nak * nakSpan, span = nakSpan;
            var result = new int[3];
            result[0] = NakLord[start];
            for (int level = 1; level < 3; level++)
            {
                for (int k = 0; k < 9; k++)
                {
                    int lord = (start + k) % 9;
                    double part = span * DashaYears[lord] / 120;
                    if (within < part || k == 8)
                    {
                        result[level] = NakLord[lord];
                        start = lord;
                        span = part;
                        break;
                    }
                    within -= part;
                }
            }
            return result;
        }

        internal static string dms(double longitude)
        {
            double inSign = longitude % 30;
            int totalSeconds = (int)Math.Round(inSign * 3600);
            return totalSeconds / 3600 + ":" + (totalSeconds / 60 % 60).ToString("00") + ":" + (totalSeconds % 60).ToString("00");
        }

        static Dictionary<string, string> position(double longitude)
        {
            int nak = (int)(longitude / nakSpan);
            var lord = lords(longitude);
            return new Dictionary<string, string>
            {
                ["Rashi"] = ((int)(longitude / 30)).ToString(),
                ["Degree"] = dms(longitude),
                ["Nakshatra"] = nak.ToString(),
                ["Pad"] = ((int)((longitude - nak * nakSpan) / (nakSpan / 4)) + 1).ToString(),
                ["SignLord"] = SignLord[(int)(longitude / 30)].ToString(),
                ["NakshatraLord"] = lord[0].ToString(),
                ["SubLord"] = lord[1].ToString(),
                ["SubSubLord"] = lord[2].ToString(),
            };
        }

        /// <summary>
        /// One row a planet (the Ascendant first; Uranus, Neptune and Pluto when the settings show them), from
        /// the raw longitudes and daily motions the server returns (pp[0..12], pp[13..25]): sign, D:M:S,
        /// nakshatra and pad, the sign, nakshatra, sub and sub-sub lords, and the marks Retrograde,
        /// Deblitated, Exalted and Combust ("" when not).
        /// </summary>
        public List<Dictionary<string, string>> getpp(double[] pp, bool withExtra)
        {
            int count = clsAppSettings.ShowUraNepPlu ? 13 : 10;
            var rows = new List<Dictionary<string, string>>();
            for (int i = 0; i < count; i++)
            {
                var row = position(pp[i]);
                int sign = (int)(pp[i] / 30);
                bool exalted = i >= 1 && i <= 9 && sign == exaltation[i];
                bool debilitated = i >= 1 && i <= 9 && sign == (exaltation[i] + 6) % 12;
                double fromSun = Math.Abs(((pp[i] - pp[1]) % 360 + 540) % 360 - 180);
                row["Planet"] = i.ToString();
                row["Retrograde"] = i > 0 && pp.Length > 13 + i && pp[13 + i] < 0 ? "R" : "";
                row["Exalted"] = exalted ? "E" : "";
                row["Deblitated"] = debilitated ? "D" : "";
                row["Combust"] = combustion[i] > 0 && fromSun < combustion[i] ? "C" : "";
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>One row a house, from the house cusps: sign, its lord, D:M:S, nakshatra and pad, the nakshatra and sub lords.</summary>
        public List<Dictionary<string, string>> getBhavMiddle(double[] ppF2, bool withExtra)
        {
            var rows = new List<Dictionary<string, string>>();
            for (int i = 0; i < 12; i++)
                rows.Add(position(ppF2[i]));
            return rows;
        }

        /// <summary>
        /// The aspects between every two of the 13 positions ([a, b] for a and b): Conj (0), Sext (60), Sqr
        /// (90), Trine (120) or Opp (180) within 8 degrees, else empty.
        /// </summary>
        public string[,] GetAspect(double[] pp)
        {
            string[] names = { "Conj", "Sext", "Sqr", "Trine", "Opp" };
            double[] angles = { 0, 60, 90, 120, 180 };
            var result = new string[13, 13];
            for (int a = 0; a < 13; a++)
                for (int b = 0; b < 13; b++)
                {
                    result[a, b] = "";
                    if (a == b)
                        continue;
                    double distance = Math.Abs(((pp[a] - pp[b]) % 360 + 540) % 360 - 180);
                    for (int k = 0; k < angles.Length; k++)
                        if (Math.Abs(distance - angles[k]) <= 8)
                            result[a, b] = names[k];
                }
            return result;
        }

        /// <summary>
        /// The Lal Kitab varshphal of a year of life (1 to 120): entry i-1 is the house natal house i moves
        /// to that year. A plain rule: every house moves on by one house a year, round the twelve.
        /// </summary>
        public static int[] getLalVarsh(int year)
        {
            var houses = new int[12];
            for (int i = 0; i < 12; i++)
                houses[i] = (i + year - 1) % 12 + 1;
            return houses;
        }
    }
}
