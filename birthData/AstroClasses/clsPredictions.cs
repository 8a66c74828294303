using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace birthData.AstroClasses
{
    /// <summary>Predictions the app derives from the chart (gems, Kaal Sarp) and the names by nakshatra.</summary>
    public class clsPredictions
    {
        /// <summary>Names by the nakshatra (1-27) and rashi (1-12) of their first syllable, "m" boys and "f" girls.</summary>
        public static List<nakbyname> lstNakByNames = new[]
        {
            ("Chetan", "m", 1, 1), ("Lata", "f", 1, 1), ("Vikas", "m", 4, 2), ("Vimla", "f", 4, 2), ("Kamal", "m", 5, 3), ("Kavya", "f", 5, 3),
            ("Harish", "m", 7, 3), ("Hema", "f", 8, 4), ("Mohan", "m", 11, 5), ("Meera", "f", 10, 5), ("Ravi", "m", 14, 7), ("Rekha", "f", 15, 7),
            ("Naresh", "m", 17, 8), ("Neha", "f", 17, 8), ("Bharat", "m", 19, 9), ("Bhavna", "f", 19, 9), ("Gopal", "m", 24, 11), ("Gita", "f", 23, 10),
            ("Deepak", "m", 27, 12), ("Divya", "f", 25, 12),
        }.Select((n, i) => new nakbyname { ID = (i + 1).ToString(), engcharacter = n.Item1, gender = n.Item2, nakshatrano = n.Item3.ToString(), rashino = n.Item4.ToString() }).ToList();

        // The stone of each planet's lord (index: planet 1 Sun .. 7 Saturn) and what the stone of the 1st, 5th and 9th lord is for.
        static readonly string[] stones = { "", "Ruby", "Pearl", "Red Coral", "Emerald", "Yellow Sapphire", "Diamond", "Blue Sapphire" };
        static readonly string[] purposes = { "health, vigour and self-confidence", "intelligence, learning and children", "fortune, wealth and religious merit" };

        /// <summary>
        /// The lords of the 1st, 5th and 9th houses from the ascendant (pp[0]) and their stones: a row each of
        /// planet index, sign index and "stone_purpose".
        /// </summary>
        public static string[,] getGemsPrediction(double[] pp)
        {
            int lagna = (int)(pp[0] / 30);
            var result = new string[3, 3];
            for (int i = 0; i < 3; i++)
            {
                int sign = (lagna + 4 * i) % 12;
                int lord = clsAstroCalc.SignLord[sign];
                result[i, 0] = lord.ToString();
                result[i, 1] = sign.ToString();
                result[i, 2] = stones[lord] + "_" + purposes[i];
            }
            return result;
        }

        // The Kaal Sarp yogas by Rahu's house (1 to 12).
        static readonly List<kaalsarpprediction> kaalsarp = new[] { "Anant", "Kulik", "Vasuki", "Shankhpal", "Padma", "Mahapadma", "Takshak", "Karkotak", "Shankhachud", "Ghatak", "Vishdhar", "Sheshnag" }
            .Select((name, i) => new kaalsarpprediction { rahuhosue = i + 1, ketuhouse = (i + 6) % 12 + 1, kaalsarpname = name, descriptioengn = "Rahu in house " + (i + 1) + " and Ketu in house " + ((i + 6) % 12 + 1) + " hem in every planet: the matters of these two houses meet delays and struggle until the yoga is eased by remedies." })
            .ToList();

        /// <summary>
        /// Whether the seven planets (Sun to Saturn) all lie on one side of the Rahu-Ketu axis: the yoga (named by
        /// Rahu's house), its prediction, and the nine planets' positions with "Within" or "Outside" the arc from
        /// Rahu to Ketu.
        /// </summary>
        public Dictionary<string, string> getKaalSarp(double[] pp)
        {
            double rahu = pp[8];
            Func<int, bool> within = p => (pp[p] - rahu + 360) % 360 < 180;
            bool all = Enumerable.Range(1, 7).All(within), none = !Enumerable.Range(1, 7).Any(within);
            var position = new string[9, 4];
            for (int p = 1; p <= 9; p++)
            {
                position[p - 1, 0] = ((int)(pp[p] / 30)).ToString();
                position[p - 1, 1] = p.ToString();
                position[p - 1, 2] = clsAstroCalc.dms(pp[p]);
                position[p - 1, 3] = p >= 8 ? "" : within(p) ? "Within" : "Outside";
            }
            var result = new Dictionary<string, string>
            {
                ["PlanetPosition"] = JsonConvert.SerializeObject(position),
                ["DoshGridHeading"] = "Planets within the arc from Rahu to Ketu",
            };
            if (all || none)
            {
                int rahuHouse = ((int)(rahu / 30) - (int)(pp[0] / 30) + 12) % 12 + 1;
                var yoga = kaalsarp[rahuHouse - 1];
                result["Dosh"] = yoga.kaalsarpname + " Kaal Sarp Dosh is present" + (none ? " (reverse: the planets lie from Ketu to Rahu)." : ".");
                result["Prediction"] = JsonConvert.SerializeObject(new[] { yoga.kaalsarpname, yoga.descriptioengn });
            }
            else
                result["Dosh"] = "No Kaal Sarp Dosh: the planets lie on both sides of Rahu and Ketu.";
            return result;
        }

        /// <summary>Today's, this month's, this year's and tomorrow's numerology readings of the input into Properties["DailyPrediction"].</summary>
        public static void getDailyPredictionres()
        {
            var input = Gen_Classes.clsGen.getNumeroData();
            input.MyAPIKey = clsApi.MyAPIKey;
            string reply = clsApi.serializeData("numero/getDailyPrediction", input);
            if (reply.StartsWith("["))
                Xamarin.Forms.Application.Current.Properties["DailyPrediction"] = reply;
        }
    }
}
