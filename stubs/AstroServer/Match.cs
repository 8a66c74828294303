using Newtonsoft.Json.Linq;
using static AstroServer.Vedic;

namespace AstroServer
{
    /// <summary>
    /// Match making: both charts of a pair (match/getMatchpp of each), and the ashtakoota guna milan of two
    /// Moon signs and nakshatras (varna, vashya, tara, yoni, graha maitri, gana, bhakoot, nadi: 36 points).
    /// </summary>
    public static class Match
    {
        /// <summary>The first (M) or second (F) person of a match request as a birth record.</summary>
        static JObject Person(JToken mm, string p)
        {
            var bd = new JObject();
            foreach (var field in new[] { "Name", "Date", "Month", "Year", "Hour", "Minutes", "Seconds", "Place", "Lattitude", "Longitude", "TimeZone", "WarTimeHour", "WarTimeMin", "WartimeSign", "ayanmasa", "truerahuketu" })
                bd[field] = mm[p + field];
            return bd;
        }

        /// <summary>Guna milan of the boy's and the girl's Moon (signs 0-11, nakshatras 0-26), as one text.</summary>
        public static string Gunas(int sign1, int nak1, int sign2, int nak2)
        {
            double Tara(int from, int to) => new[] { 3, 5, 7 }.Contains((to - from + 27) % 27 % 9 + 1) ? 0 : 1.5;
            int lord1 = SignLord[sign1], lord2 = SignLord[sign2];
            int friendship = natural[lord1 - 1, lord2 - 1] + natural[lord2 - 1, lord1 - 1];
            int distance = (sign2 - sign1 + 12) % 12 + 1;
            int g1 = Gana[nak1], g2 = Gana[nak2];
            var kootas = new (string name, double points)[]
            {
                ("Varna", Varna[sign1] >= Varna[sign2] ? 1 : 0),
                ("Vashya", Vashya[sign1] == Vashya[sign2] ? 2 : 1),
                ("Tara", Tara(nak1, nak2) + Tara(nak2, nak1)),
                ("Yoni", Yoni[nak1] == Yoni[nak2] ? 4 : 2),
                ("Graha Maitri", lord1 == lord2 ? 5 : new[] { 0, 0.5, 1, 3, 4, 5 }[friendship + 2]),
                ("Gana", g1 == g2 ? 6 : g1 + g2 == 1 ? 5 : g1 + g2 == 2 ? 1 : 0),
                ("Bhakoot", new[] { 2, 12, 5, 9, 6, 8 }.Contains(distance) ? 0 : 7),
                ("Nadi", Nadi[nak1] == Nadi[nak2] ? 0 : 8),
            };
            double total = kootas.Sum(k => k.points);
            return "Guna Milan: " + total + " out of 36 (" + string.Join(", ", kootas.Select(k => k.name + " " + k.points)) + "). "
                + (total >= 18 ? "The match is acceptable." : "The match is not recommended.")
                + (Nadi[nak1] == Nadi[nak2] ? " Nadi dosha: both are of " + NadiNames[Nadi[nak1]] + " nadi." : "");
        }

        public static void Map(WebApplication app)
        {
            app.MapPost("/match/getMatchMaking", async (HttpRequest request) =>
            {
                var mm = await Store.Body(request);
                return Store.Json(LalKitab.MatchPP(Chart.Of(Person(mm, "M"))).Concat(LalKitab.MatchPP(Chart.Of(Person(mm, "F")))));
            });
            app.MapPost("/match/getCompatible", async (HttpRequest request) =>
            {
                var mm = await Store.Body(request);
                Chart boy = Chart.Of(Person(mm, "M")), girl = Chart.Of(Person(mm, "F"));
                return Store.Json(new Dictionary<string, string> { ["result"] = Gunas(boy.Sign(2), boy.Nakshatra(2), girl.Sign(2), girl.Nakshatra(2)) });
            });
            app.MapPost("/match/getMatchbyName", (HttpRequest request) =>
            {
                int Number(string key) => int.Parse(request.Query[key].ToString()) - 1;
                return Store.Json(new Dictionary<string, string> { ["Compatibility"] = Gunas(Number("rashino1"), Number("nakno1"), Number("rashino2"), Number("nakno2")) });
            });
        }
    }
}
