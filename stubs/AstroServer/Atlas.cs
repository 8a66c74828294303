using Newtonsoft.Json.Linq;

namespace AstroServer
{
    /// <summary>
    /// The atlas: a small table of places (latitude, longitude, time zone and zone meridian) and a plain
    /// war/summer-time rule.
    /// </summary>
    public static class Atlas
    {
        // place, state, country, latitude, longitude, time zone (hours.minutes east of UTC)
        static readonly string[][] Places =
        {
            new[] { "New Delhi", "Delhi", "India", "28.36N", "77.12E", "5.30" },
            new[] { "Mumbai", "Maharashtra", "India", "18.58N", "72.50E", "5.30" },
            new[] { "Kolkata", "West Bengal", "India", "22.34N", "88.22E", "5.30" },
            new[] { "Chennai", "Tamil Nadu", "India", "13.05N", "80.17E", "5.30" },
            new[] { "Bengaluru", "Karnataka", "India", "12.58N", "77.35E", "5.30" },
            new[] { "Hyderabad", "Telangana", "India", "17.23N", "78.29E", "5.30" },
            new[] { "Ahmedabad", "Gujarat", "India", "23.02N", "72.35E", "5.30" },
            new[] { "Pune", "Maharashtra", "India", "18.31N", "73.51E", "5.30" },
            new[] { "Jaipur", "Rajasthan", "India", "26.55N", "75.49E", "5.30" },
            new[] { "Lucknow", "Uttar Pradesh", "India", "26.51N", "80.55E", "5.30" },
            new[] { "Varanasi", "Uttar Pradesh", "India", "25.19N", "83.00E", "5.30" },
            new[] { "Amritsar", "Punjab", "India", "31.38N", "74.52E", "5.30" },
            new[] { "Chandigarh", "Chandigarh", "India", "30.44N", "76.47E", "5.30" },
            new[] { "Bhopal", "Madhya Pradesh", "India", "23.15N", "77.25E", "5.30" },
            new[] { "Patna", "Bihar", "India", "25.36N", "85.08E", "5.30" },
            new[] { "Bhubaneswar", "Odisha", "India", "20.16N", "85.50E", "5.30" },
            new[] { "Thiruvananthapuram", "Kerala", "India", "8.31N", "76.57E", "5.30" },
            new[] { "Guwahati", "Assam", "India", "26.11N", "91.44E", "5.30" },
            new[] { "London", "England", "United Kingdom", "51.30N", "0.07W", "0.00" },
            new[] { "Manchester", "England", "United Kingdom", "53.29N", "2.14W", "0.00" },
            new[] { "New York", "New York", "USA", "40.43N", "74.00W", "-5.00" },
            new[] { "Los Angeles", "California", "USA", "34.03N", "118.15W", "-8.00" },
            new[] { "Chicago", "Illinois", "USA", "41.52N", "87.38W", "-6.00" },
            new[] { "Kathmandu", "Bagmati", "Nepal", "27.42N", "85.19E", "5.45" },
            new[] { "Dubai", "Dubai", "United Arab Emirates", "25.16N", "55.18E", "4.00" },
            new[] { "Singapore", "Singapore", "Singapore", "1.17N", "103.50E", "8.00" },
        };

        static JObject Place(string[] p)
        {
            var lat = p[3].Split('.'); var lon = p[4].Split('.'); var zone = p[5].TrimStart('-').Split('.');
            // The zone meridian: 15 degrees per hour of the time zone.
            double zoneHours = int.Parse(zone[0]) + int.Parse(zone[1]) / 60.0;
            double meridian = zoneHours * 15;
            return new JObject
            {
                ["placename"] = p[0], ["cityname"] = p[0], ["statename"] = p[1], ["country"] = p[2],
                ["latitude"] = lat[0] + "." + lat[1].Substring(0, 2), ["latsign"] = lat[1].Substring(2),
                ["longitude"] = lon[0] + "." + lon[1].Substring(0, 2), ["longsign"] = lon[1].Substring(2),
                ["Timezone"] = p[5],
                ["zone"] = (int)meridian + "." + ((int)Math.Round((meridian - (int)meridian) * 60)).ToString("00"),
                ["zonesign"] = p[5].StartsWith("-") ? "W" : "E",
                ["wtHour"] = "0", ["wtMinute"] = "0", ["wtSign"] = "+",
            };
        }

        /// <summary>
        /// The war or summer time in force on a local date in a country: India's war time (1 Sep 1942 to
        /// 15 Oct 1945) and, from 1972, summer time in the United Kingdom and the USA (last Sunday of March to
        /// last Sunday of October): one hour ahead.
        /// </summary>
        public static int CorrectionHours(DateTime local, string country)
        {
            country = (country ?? "").Trim();
            if (country.Equals("India", StringComparison.OrdinalIgnoreCase))
                return local >= new DateTime(1942, 9, 1) && local < new DateTime(1945, 10, 15) ? 1 : 0;
            if ((country.Equals("United Kingdom", StringComparison.OrdinalIgnoreCase) || country.Equals("USA", StringComparison.OrdinalIgnoreCase)) && local.Year >= 1972)
                return local >= LastSunday(local.Year, 3) && local < LastSunday(local.Year, 10) ? 1 : 0;
            return 0;
        }

        static DateTime LastSunday(int year, int month)
        {
            var day = new DateTime(year, month, DateTime.DaysInMonth(year, month));
            return day.AddDays(-(int)day.DayOfWeek);
        }

        public static void Map(WebApplication app)
        {
            app.MapPost("/atlas/getall", async (HttpRequest request) =>
            {
                string country = request.HasFormContentType ? (string)(await request.ReadFormAsync())["country"] : "";
                var found = Places.Where(p => string.IsNullOrEmpty(country) || p[2].Equals(country, StringComparison.OrdinalIgnoreCase)).Select(Place);
                return Store.Json(found);
            });

            app.MapPost("/atlas/getcountries", () => Store.Json(Places.Select(p => p[2]).Distinct().OrderBy(c => c)));

            app.MapPost("/wt/chkwt", (int dd, int mm, int yy, int hh, int min, int ss, string Countryname) =>
            {
                int hours = CorrectionHours(new DateTime(yy, mm, dd, hh, min, ss), Countryname);
                return Store.Json(new Dictionary<string, string> { ["War_Hour"] = hours.ToString(), ["War_Minute"] = "0", ["war_Sign"] = "+" });
            });
        }
    }
}
