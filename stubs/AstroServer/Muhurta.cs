using Newtonsoft.Json.Linq;
using static AstroServer.Vedic;

namespace AstroServer
{
    /// <summary>
    /// Muhurta: the days of a month on which a yoga of the weekday (sunrise to sunrise) and the Moon's nakshatra
    /// or tithi holds at a place, with its start and end; and the Hindu festivals of a year, from the tithi at
    /// sunrise in the lunar month (named by the Sun's sign at the new moon that begins it).
    /// </summary>
    public static class Muhurta
    {
        // Nakshatras (0 Ashwini .. 26 Revati) by weekday (0 Sunday).
        static readonly int[] amrit = { 12, 4, 0, 16, 7, 26, 3 };
        static readonly int[][] sarvarth =
        {
            new[] { 12, 18, 11, 20, 25, 7, 0 }, new[] { 21, 3, 4, 7, 16 }, new[] { 0, 25, 2, 8 }, new[] { 3, 16, 12, 2, 4 },
            new[] { 26, 16, 0, 6, 7 }, new[] { 26, 16, 0, 6, 21 }, new[] { 21, 3, 14 },
        };
        // Vish (dagdha) yoga: the tithi (1-15 of either half) that burns each weekday.
        static readonly int[] vish = { 12, 11, 5, 3, 6, 8, 9 };

        static int Nakshatra(Chart c) => c.Nakshatra(2);

        static int Tithi(Chart c) => (c.Tithi() - 1) % 15 + 1;

        /// <summary>Each day of the month of bd whose yoga holds between its sunrise and the next: {Start, End}.</summary>
        public static List<Dictionary<string, DateTime>> Days(JToken bd, Func<int, Chart, bool> yoga)
        {
            Place(bd, out double lat, out double lon, out double zone);
            var first = new DateTime(int.Parse(Store.Text(bd, "Year")), int.Parse(Store.Text(bd, "Month")), 1);
            var days = new List<Dictionary<string, DateTime>>();
            for (var day = first; day.Month == first.Month; day = day.AddDays(1))
            {
                DateTime rise = SunTimes(day, lat, lon, zone).rise, next = SunTimes(day.AddDays(1), lat, lon, zone).rise;
                Func<DateTime, bool> holds = t => yoga((int)day.DayOfWeek, ChartAtLocal(t, bd));
                var samples = new List<DateTime>();
                for (var t = rise; t < next; t = t.AddMinutes(20))
                    samples.Add(t);
                samples.Add(next);
                var held = samples.Select(holds).ToList();
                int from = held.IndexOf(true);
                if (from < 0)
                    continue;
                int to = held.IndexOf(false, from);
                days.Add(new Dictionary<string, DateTime>
                {
                    ["Start"] = from == 0 ? rise : Edge(samples[from - 1], samples[from], holds),
                    ["End"] = to < 0 ? next : Edge(samples[to - 1], samples[to], holds),
                });
            }
            return days;
        }

        /// <summary>The minute at which the yoga changes between two times (it holds at one and not the other).</summary>
        static DateTime Edge(DateTime low, DateTime high, Func<DateTime, bool> holds)
        {
            bool atLow = holds(low);
            while ((high - low).TotalMinutes > 1)
            {
                var mid = low.AddTicks((high - low).Ticks / 2);
                if (holds(mid) == atLow) low = mid; else high = mid;
            }
            return new DateTime(high.Year, high.Month, high.Day, high.Hour, high.Minute, 0);
        }

        static readonly (string name, int month, int tithi)[] festivals =
        {
            ("Maha Shivaratri", 10, 29), ("Holi", 11, 15), ("Ram Navami", 0, 9), ("Guru Purnima", 3, 15), ("Raksha Bandhan", 4, 15),
            ("Krishna Janmashtami", 4, 23), ("Ganesh Chaturthi", 5, 4), ("Navratri begins", 6, 1), ("Dussehra", 6, 10), ("Diwali", 6, 30),
        };

        /// <summary>The festivals of the year of bd at its place: {Name, Date} in date order, Makar Sankranti among them.</summary>
        public static List<Dictionary<string, string>> Parv(JToken bd)
        {
            Place(bd, out double lat, out double lon, out double zone);
            int year = int.Parse(Store.Text(bd, "Year"));
            var found = new List<(DateTime date, string name)>();
            double lastSun = -1;
            int lastTithi = 0;
            for (var day = new DateTime(year, 1, 1); day.Year == year; day = day.AddDays(1))
            {
                var chart = ChartAtLocal(SunTimes(day, lat, lon, zone).rise, bd);
                int tithi = chart.Tithi(), upTo = tithi < lastTithi ? tithi + 30 : tithi;
                // A tithi that begins and ends between two sunrises counts on the second day.
                // Days since the new moon, at about 12 degrees of elongation a day; the Sun moves a degree a day.
                int month = ((int)(Chart.Norm(chart.Longitude[1] - (tithi - 1) * 0.98) / 30) + 1) % 12;
                foreach (var f in festivals.Where(f => f.month == month && (f.tithi == tithi || (f.tithi > lastTithi ? f.tithi : f.tithi + 30) <= upTo) && !found.Any(x => x.name == f.name)))
                    found.Add((day, f.name));
                if (lastSun >= 0 && lastSun < 270 && chart.Longitude[1] >= 270)
                    found.Add((day, "Makar Sankranti"));
                lastSun = chart.Longitude[1];
                lastTithi = tithi;
            }
            return found.OrderBy(f => f.date).Select(f => new Dictionary<string, string> { ["Name"] = f.name, ["Date"] = f.date.ToString("dd-MM-yyyy") }).ToList();
        }

        public static void Map(WebApplication app)
        {
            app.MapPost("/Muhurta/amratsiddhi", async (HttpRequest request) =>
            {
                var bd = await Store.Body(request);
                return Store.Json(new[] { Days(bd, (w, c) => Nakshatra(c) == amrit[w]), Days(bd, (w, c) => Tithi(c) == vish[w]) });
            });
            app.MapPost("/Muhurta/sarvarthsiddhi", async (HttpRequest request) => Store.Json(Days(await Store.Body(request), (w, c) => sarvarth[w].Contains(Nakshatra(c)))));
            app.MapPost("/Muhurta/hinduparv", async (HttpRequest request) => Store.Json(Parv(await Store.Body(request))));
        }
    }
}
