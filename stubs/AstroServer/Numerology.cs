using Newtonsoft.Json.Linq;

namespace AstroServer
{
    /// <summary>
    /// Numerology: the report and the daily, monthly and yearly readings, composed from the birth number (the
    /// day reduced), the life path number (the whole date reduced) and the personal numbers of today.
    /// </summary>
    public static class Numerology
    {
        static readonly string[] planets = { "", "Sun", "Moon", "Jupiter", "Rahu", "Mercury", "Venus", "Ketu", "Saturn", "Mars" };
        static readonly string[] traits = { "", "leadership and independence", "sensitivity and imagination", "wisdom and discipline", "method and hard work", "wit and quick thinking", "charm and love of beauty", "insight and a search for truth", "patience and endurance", "energy and courage" };
        static readonly string[] drawbacks = { "", "pride and impatience", "moodiness and indecision", "rigidity and preaching", "stubbornness and rebellion", "restlessness and haste", "indulgence and vanity", "aloofness and secrecy", "gloom and delay", "anger and rashness" };
        static readonly string[] colours = { "", "gold and orange", "white and cream", "yellow", "blue and grey", "green", "pink and light blue", "light green and white", "dark blue and black", "red" };
        static readonly string[] stones = { "", "ruby", "pearl", "yellow sapphire", "hessonite", "emerald", "diamond", "cat's eye", "blue sapphire", "red coral" };
        static readonly string[] careers = { "", "administration and government", "arts and nursing", "teaching and law", "engineering and research", "trade and communication", "design and entertainment", "spiritual work and science", "industry and property", "defence and sports" };

        public static int Reduce(string digits)
        {
            int total = (digits ?? "").Where(char.IsDigit).Sum(c => c - '0');
            while (total > 9)
                total = total.ToString().Sum(c => c - '0');
            return total;
        }

        /// <summary>The report: rows of {id, prediction}, the ids the app's report pages filter on.</summary>
        public static List<Dictionary<string, string>> Report(JToken input)
        {
            string dd = Store.Text(input, "Date") ?? "1", mm = Store.Text(input, "Month") ?? "1", yy = Store.Text(input, "Year") ?? "2000";
            string name = Store.Text(input, "Name") ?? "";
            int day = int.Parse(dd), birth = Reduce(dd), life = Reduce(dd + mm + yy);
            int friend = birth % 9 + 1;
            var rows = new List<(string id, string text)>
            {
                ("character" + day, name + ", born on day " + day + " (number " + birth + ", ruled by " + planets[birth] + "), shows " + traits[birth] + "."),
                ("qg", "Good qualities: " + traits[birth] + "; your life path " + life + " adds " + traits[life] + "."),
                ("qd", "Drawbacks: " + drawbacks[birth] + "; watch also for " + drawbacks[life] + "."),
                ("health", "Health: " + planets[birth] + " governs you; rest and a steady routine keep " + (birth % 2 == 0 ? "the mind" : "the body") + " strong."),
                ("luckycolors", "Lucky colours: " + colours[birth] + "."),
                ("luckycolors", "Also favourable: " + colours[life] + "."),
                ("luckyjewelsandstones", "Lucky stone: " + stones[birth] + "; also " + stones[life] + "."),
                ("fortunatedays", "Fortunate dates: the " + birth + ", " + (birth + 9) + " and " + (birth + 18) + " of each month."),
                ("importantyears", "Important years of age: " + birth + ", " + (birth + 9) + ", " + (birth + 18) + "."),
                ("importantyears", "Later: " + (birth + 27) + ", " + (birth + 36) + ", " + (birth + 45) + "."),
                ("marriageandfriends", "Marriage and friends: people of number " + birth + ", " + friend + " and " + life + " suit you best."),
                ("vocation", "Vocation: " + careers[birth] + "."),
            };
            return rows.Select(r => new Dictionary<string, string> { ["id"] = r.id, ["prediction"] = r.text }).ToList();
        }

        /// <summary>Today's, this month's, this year's and tomorrow's readings, from the personal numbers of each.</summary>
        public static string[] Daily(JToken input, DateTime today)
        {
            string dd = Store.Text(input, "Date") ?? "1", mm = Store.Text(input, "Month") ?? "1";
            int Personal(DateTime d, int parts) => Reduce(dd + mm + d.Year + (parts > 1 ? d.Month.ToString() : "") + (parts > 2 ? d.Day.ToString() : ""));
            string Reading(int n) => "Your number is " + n + ". A time for " + traits[n] + ". Beware of " + drawbacks[n] + ".";
            return new[] { Reading(Personal(today, 3)), Reading(Personal(today, 2)), Reading(Personal(today, 1)), Reading(Personal(today.AddDays(1), 3)) };
        }

        public static void Map(WebApplication app)
        {
            app.MapPost("/numero/getNumPrediction", async (HttpRequest request) => Store.Json(Report(await Store.Body(request))));
            app.MapPost("/numero/getDailyPrediction", async (HttpRequest request) => Store.Json(Daily(await Store.Body(request), DateTime.Today)));
        }
    }
}
