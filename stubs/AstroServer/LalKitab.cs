using Newtonsoft.Json;
using static AstroServer.Vedic;

namespace AstroServer
{
    /// <summary>
    /// The prediction routes: Manglik dosha, the nakshatra phal, and the Lal Kitab paribhasha (teva and grah
    /// states) and planet predictions. Plain rules applied to the stand-in's chart; houses count from the
    /// ascendant's sign. Texts are English.
    /// </summary>
    public static class LalKitab
    {
        static int House(Chart chart, int planet) => (chart.Sign(planet) - chart.Sign(0) + 12) % 12 + 1;

        static int HouseFrom(Chart chart, int planet, int from) => (chart.Sign(planet) - chart.Sign(from) + 12) % 12 + 1;

        static readonly int[] manglikHouses = { 1, 2, 4, 7, 8, 12 };

        /// <summary>match/getMatchpp: the Manglik dosha of the chart from the lagna ([3][0]) and from the Moon ([4][0]).</summary>
        public static List<List<Dictionary<string, string>>> MatchPP(Chart chart)
        {
            Dictionary<string, string> Result(string name, int from)
            {
                int house = HouseFrom(chart, 3, from);
                bool manglik = manglikHouses.Contains(house);
                return new Dictionary<string, string>
                {
                    ["chart"] = name,
                    ["Position"] = "Mars in house " + house + " (" + Signs[chart.Sign(3)] + ")",
                    ["Result"] = manglik ? "Manglik" : "Not Manglik",
                };
            }
            var lagna = Result("Lagna Chart", 0);
            bool isManglik = lagna["Result"] == "Manglik";
            var prediction = new List<string>
            {
                "Mars in the 1st, 2nd, 4th, 7th, 8th or 12th house from the lagna or the Moon makes a chart Manglik; it is said to strain marriage unless the partner is Manglik too.",
                "In this chart Mars stands in house " + House(chart, 3) + " from the lagna and " + HouseFrom(chart, 3, 2) + " from the Moon: " + (isManglik ? "the dosha is present." : "the dosha is absent from the lagna."),
            };
            if (isManglik)
                prediction.Add("Remedies: marry a Manglik partner, fast on Tuesdays and recite the Hanuman Chalisa.");
            lagna["Prediction"] = JsonConvert.SerializeObject(prediction);
            // pgManglikDosh reads entries 3 (lagna) and 4 (Moon); the match result reads the chart (0) and the planet rows (2).
            return new List<List<Dictionary<string, string>>> { chart.LagnaChart(), new(), PlanetRows(chart), new() { lagna }, new() { Result("Moon Chart", 2) } };
        }

        /// <summary>numero/getNakphal: physical features, character, education, family and health of the Moon's nakshatra.</summary>
        public static string[] NakPhal(Chart chart)
        {
            int nak = chart.Nakshatra(2);
            string name = Nakshatras[nak], lord = Planets[Chart.NakshatraLord[nak % 9]], gana = GanaNames[Gana[nak]];
            return new[]
            {
                "Born in " + name + " (ruled by " + lord + "), you have the " + Yoni[nak].ToLower() + "'s build and bearing, with bright eyes.",
                "Of " + gana + " gana, you show the nature of " + lord + ": your life turns on " + houseMatters[nak % 12] + ".",
                "Education and profession: you do well in fields of " + lord + " and in work needing " + (Gana[nak] == 0 ? "learning and service." : Gana[nak] == 1 ? "skill and dealings with people." : "courage and command."),
                "Family life: of " + NadiNames[Nadi[nak]] + " nadi; a partner of another nadi suits you best.",
                "Health: watch the parts ruled by " + lord + "; " + (nak % 3 == 0 ? "rest well." : nak % 3 == 1 ? "keep a steady diet." : "avoid strain and haste."),
            };
        }

        // Planets (1 Sun .. 9 Ketu) hostile to each planet in Lal Kitab.
        static readonly int[][] enemies = { new int[0], new[] { 6, 7, 8 }, new[] { 8, 9 }, new[] { 4, 9 }, new[] { 2, 9 }, new[] { 4, 6 }, new[] { 1, 2, 8 }, new[] { 1, 2, 3 }, new[] { 1, 2, 3 }, new[] { 2, 3 } };

        static bool Hostile(int a, int b) => enemies[a].Contains(b) || enemies[b].Contains(a);

        static string[,] Pair(bool found, int a, int b, string text) => found ? new[,] { { "true", a.ToString(), b.ToString(), text } } : new[,] { { "false", "", "", "" } };

        /// <summary>Lalkitab/getParibhasha: the teva and grah states of the chart.</summary>
        public static Dictionary<string, string> Paribhasha(Chart chart)
        {
            var house = Enumerable.Range(0, 10).Select(p => House(chart, p)).ToArray();
            var planets = Enumerable.Range(1, 9).ToArray();
            var tenth = planets.Where(p => house[p] == 10).ToArray();
            var blind = tenth.SelectMany(a => tenth.Where(b => b > a && Hostile(a, b)).Select(b => (a, b))).FirstOrDefault();
            var dharmi = planets.FirstOrDefault(p => (p >= 8 && house[p] == 4) || (p == 7 && house[p] == 11));
            var facing = planets.SelectMany(a => planets.Where(b => b > a && Hostile(a, b) && (house[b] - house[a] + 12) % 12 == 6).Select(b => (a, b))).FirstOrDefault();
            var strikes = planets.ToDictionary(a => a, a => planets.Where(b => Hostile(a, b) && (house[b] - house[a] + 12) % 12 == 7).ToArray()).Where(x => x.Value.Length > 0)
                .ToDictionary(x => x.Key, x => string.Join(",", x.Value));
            var asleep = planets.Where(p => !planets.Any(q => house[q] == (house[p] + 5) % 12 + 1)).ToArray();
            var emptyHouses = Enumerable.Range(1, 12).Where(h => !planets.Any(p => house[p] == h)).ToArray();
            return new Dictionary<string, string>
            {
                ["andheGrah"] = JsonConvert.SerializeObject(Pair(blind.a > 0, blind.a, blind.b, "Hostile planets together in the 10th house blind the chart: the native should not act on the advice of others in haste.")),
                ["ratandhgrah"] = JsonConvert.SerializeObject(Pair(house[1] == 4 && house[7] == 7, 1, 7, "Sun in the 4th and Saturn in the 7th: a night-blind chart, troubles come after dark and at old age.")),
                ["dharmigrah"] = JsonConvert.SerializeObject(dharmi > 0 ? new[,] { { "true", dharmi.ToString(), Planets[dharmi] + " in house " + house[dharmi] + " turns religious and does no harm." } } : new[,] { { "false", "", "" } }),
                ["dharmiteva"] = JsonConvert.SerializeObject(Pair(house[5] == house[7], 5, 7, "Jupiter with Saturn in house " + house[5] + ": a religious chart, the native is protected.")),
                ["muqablekgrah"] = JsonConvert.SerializeObject(Pair(facing.a > 0, facing.a, facing.b, "Hostile planets face each other across the chart.")),
                ["takravkegrah"] = JsonConvert.SerializeObject(strikes),
                ["soyahuaghar"] = JsonConvert.SerializeObject(emptyHouses.Where(h => !planets.Any(p => house[p] == (h + 5) % 12 + 1)).ToArray()),
                ["soyahuagrah"] = JsonConvert.SerializeObject(asleep),
                ["nabalingteva"] = JsonConvert.SerializeObject(Pair(new[] { 1, 4, 7, 10 }.All(emptyHouses.Contains), 0, 0, "The 1st, 4th, 7th and 10th houses are empty: a minor's chart, luck wakes after the 12th year.")),
            };
        }

        /// <summary>Pred/getLalkitabPred: a JSON array of points for each planet (1 to 9), and the planets that share a house.</summary>
        public static Dictionary<string, string> Predictions(Chart chart)
        {
            var house = Enumerable.Range(0, 10).Select(p => House(chart, p)).ToArray();
            var all = Enumerable.Range(1, 9).ToDictionary(p => p.ToString(), p => JsonConvert.SerializeObject(new[]
            {
                Planets[p] + " in house " + house[p] + ": it gives its results through " + houseMatters[house[p] - 1] + ".",
                Enumerable.Range(1, 9).Any(q => q != p && house[q] == house[p] && Hostile(p, q)) ? "A hostile planet shares its house: its good results come late." : "No hostile planet shares its house: its results come in full.",
            }));
            var together = Enumerable.Range(1, 12).Select(h => Enumerable.Range(1, 9).Where(p => house[p] == h).ToArray()).Where(g => g.Length > 1)
                .ToDictionary(g => string.Join("-", g), g => string.Join(" and ", g.Select(p => Planets[p])) + " together in house " + house[g[0]] + ".");
            return new Dictionary<string, string> { ["allPrediction"] = JsonConvert.SerializeObject(all), ["combinationPrediction"] = JsonConvert.SerializeObject(together) };
        }

        public static void Map(WebApplication app)
        {
            app.MapPost("/match/getMatchpp", async (HttpRequest request) => Store.Json(MatchPP(Chart.Of(await Store.Body(request)))));
            app.MapPost("/numero/getNakphal", async (HttpRequest request) => Store.Json(NakPhal(Chart.Of(await Store.Body(request)))));
            app.MapPost("/Lalkitab/getParibhasha", async (HttpRequest request) => Store.Json(Paribhasha(Chart.Of(await Store.Body(request)))));
            app.MapPost("/Pred/getLalkitabPred", async (HttpRequest request) => Store.Json(Predictions(Chart.Of(await Store.Body(request)))));
        }
    }
}
