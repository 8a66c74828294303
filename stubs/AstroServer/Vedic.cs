using Newtonsoft.Json.Linq;

namespace AstroServer
{
    /// <summary>
    /// The usual Vedic tables applied to the stand-in's positions: panchang (tithi, nakshatra, yoga, karana,
    /// sunrise and the ending times), horas, planetary friendship (maitri), the avakhada chakra and the planet
    /// table. Texts are English names.
    /// </summary>
    public static class Vedic
    {
        public static readonly string[] Planets = { "Ascendant", "Sun", "Moon", "Mars", "Mercury", "Jupiter", "Venus", "Saturn", "Rahu", "Ketu", "Uranus", "Neptune", "Pluto" };
        public static readonly string[] Signs = { "Aries", "Taurus", "Gemini", "Cancer", "Leo", "Virgo", "Libra", "Scorpio", "Sagittarius", "Capricorn", "Aquarius", "Pisces" };
        public static readonly string[] Nakshatras = { "Ashwini", "Bharani", "Krittika", "Rohini", "Mrigashira", "Ardra", "Punarvasu", "Pushya", "Ashlesha", "Magha", "Purva Phalguni", "Uttara Phalguni", "Hasta", "Chitra", "Swati", "Vishakha", "Anuradha", "Jyeshtha", "Mula", "Purva Ashadha", "Uttara Ashadha", "Shravana", "Dhanishta", "Shatabhisha", "Purva Bhadrapada", "Uttara Bhadrapada", "Revati" };
        public static readonly int[] SignLord = { 3, 6, 4, 2, 1, 4, 6, 3, 5, 7, 7, 5 };
        static readonly string[] tithis = { "Pratipada", "Dwitiya", "Tritiya", "Chaturthi", "Panchami", "Shashthi", "Saptami", "Ashtami", "Navami", "Dashami", "Ekadashi", "Dwadashi", "Trayodashi", "Chaturdashi" };
        static readonly string[] yogas = { "Vishkambha", "Priti", "Ayushman", "Saubhagya", "Shobhana", "Atiganda", "Sukarma", "Dhriti", "Shula", "Ganda", "Vriddhi", "Dhruva", "Vyaghata", "Harshana", "Vajra", "Siddhi", "Vyatipata", "Variyana", "Parigha", "Shiva", "Siddha", "Sadhya", "Shubha", "Shukla", "Brahma", "Indra", "Vaidhriti" };
        static readonly string[] karanas = { "Bava", "Balava", "Kaulava", "Taitila", "Gara", "Vanija", "Vishti" };
        static readonly string[] months = { "Chaitra", "Vaishakha", "Jyeshtha", "Ashadha", "Shravana", "Bhadrapada", "Ashwin", "Kartik", "Margashirsha", "Pausha", "Magha", "Phalguna" };
        public static readonly string[] Yoni = { "Horse", "Elephant", "Sheep", "Serpent", "Serpent", "Dog", "Cat", "Sheep", "Cat", "Rat", "Rat", "Cow", "Buffalo", "Tiger", "Buffalo", "Tiger", "Deer", "Deer", "Dog", "Monkey", "Mongoose", "Monkey", "Lion", "Horse", "Lion", "Cow", "Elephant" };
        /// <summary>0 Deva, 1 Manushya, 2 Rakshasa, by nakshatra.</summary>
        public static readonly int[] Gana = { 0, 1, 2, 1, 0, 1, 0, 0, 2, 2, 1, 1, 0, 2, 0, 2, 0, 2, 2, 1, 1, 0, 2, 2, 1, 1, 0 };
        public static readonly string[] GanaNames = { "Deva", "Manushya", "Rakshasa" };
        /// <summary>0 Adi, 1 Madhya, 2 Antya, by nakshatra.</summary>
        public static readonly int[] Nadi = { 0, 1, 2, 2, 1, 0, 0, 1, 2, 2, 1, 0, 0, 1, 2, 2, 1, 0, 0, 1, 2, 2, 1, 0, 0, 1, 2 };
        public static readonly string[] NadiNames = { "Adi", "Madhya", "Antya" };
        /// <summary>Varna by Moon sign: 0 Shudra, 1 Vaishya, 2 Kshatriya, 3 Brahmin.</summary>
        public static readonly int[] Varna = { 2, 1, 0, 3, 2, 1, 0, 3, 2, 1, 0, 3 };
        public static readonly string[] VarnaNames = { "Shudra", "Vaishya", "Kshatriya", "Brahmin" };
        public static readonly string[] Vashya = { "Chatushpad", "Chatushpad", "Manav", "Jalachar", "Vanchar", "Manav", "Manav", "Keet", "Manav", "Chatushpad", "Manav", "Jalachar" };
        static readonly string[] syllables = { "Chu Che Cho La", "Li Lu Le Lo", "A I U E", "O Va Vi Vu", "Ve Vo Ka Ki", "Ku Gha Ng Chha", "Ke Ko Ha Hi", "Hu He Ho Da", "Di Du De Do", "Ma Mi Mu Me", "Mo Ta Ti Tu", "Te To Pa Pi", "Pu Sha Na Tha", "Pe Po Ra Ri", "Ru Re Ro Ta", "Ti Tu Te To", "Na Ni Nu Ne", "No Ya Yi Yu", "Ye Yo Bha Bhi", "Bhu Dha Pha Dha", "Bhe Bho Ja Ji", "Ju Je Jo Gha", "Ga Gi Gu Ge", "Go Sa Si Su", "Se So Da Di", "Du Tha Jha Da", "De Do Cha Chi" };
        static readonly string[] paya = { "Gold", "Silver", "Copper", "Iron" };
        // Natural friendship [planet, other] for Sun..Ketu (1..9): 1 friend, 0 neutral, -1 enemy.
        internal static readonly int[,] natural =
        {
            { 0, 1, 1, 0, 1, -1, -1, -1, 0 },
            { 1, 0, 0, 1, 0, 0, 0, 0, 0 },
            { 1, 1, 0, -1, 1, 0, 0, 0, 0 },
            { 1, -1, 0, 0, 0, 1, 0, 0, 0 },
            { 1, 1, 1, -1, 0, -1, 0, 0, 0 },
            { -1, -1, 0, 1, 0, 0, 1, 0, 0 },
            { -1, -1, -1, 1, 0, 1, 0, 0, 0 },
            { -1, -1, -1, 1, 0, 1, 1, 0, 0 },
            { 1, 1, 1, 0, 0, -1, -1, 0, 0 },
        };

        public static string Name(string[] names, double longitude, double span) => names[(int)(longitude / span) % names.Length];

        public static string TithiName(int tithi) => (tithi <= 15 ? "Shukla " : "Krishna ") + (tithi % 15 == 0 ? (tithi == 15 ? "Purnima" : "Amavasya") : tithis[tithi % 15 - 1]);

        static int TithiOf(Chart c) => (int)(Chart.Norm(c.Longitude[2] - c.Longitude[1]) / 12);

        static string KaranaName(Chart c)
        {
            int half = (int)(Chart.Norm(c.Longitude[2] - c.Longitude[1]) / 6);
            if (half == 0) return "Kimstughna";
            if (half >= 57) return new[] { "Shakuni", "Chatushpada", "Naga" }[half - 57];
            return karanas[(half - 1) % 7];
        }

        static int YogaOf(Chart c) => (int)(Chart.Norm(c.Longitude[1] + c.Longitude[2]) / (360.0 / 27));

        /// <summary>Sunrise and sunset (local time) of a date at a place: the Sun 0.833 degrees below the horizon.</summary>
        public static (DateTime rise, DateTime set) SunTimes(DateTime date, double latitude, double longitude, double zone)
        {
            double jd = Chart.JulianDay(date.Date.AddHours(12 - zone));
            double n = jd - 2451545.0;
            double L = Chart.Norm(280.460 + 0.9856474 * n), g = (357.528 + 0.9856003 * n) * Math.PI / 180;
            double lambda = (L + 1.915 * Math.Sin(g) + 0.020 * Math.Sin(2 * g)) * Math.PI / 180;
            double eps = 23.439 * Math.PI / 180;
            double decl = Math.Asin(Math.Sin(eps) * Math.Sin(lambda));
            double ra = Math.Atan2(Math.Cos(eps) * Math.Sin(lambda), Math.Cos(lambda)) * 180 / Math.PI;
            double eot = (Chart.Norm(L - ra + 180) - 180) * 4;
            double lat = latitude * Math.PI / 180;
            double cosH = (Math.Sin(-0.833 * Math.PI / 180) - Math.Sin(lat) * Math.Sin(decl)) / (Math.Cos(lat) * Math.Cos(decl));
            double h = Math.Acos(Math.Max(-1, Math.Min(1, cosH))) * 180 / Math.PI;
            double noon = 12 - longitude / 15 - eot / 60 + zone;
            return (date.Date.AddHours(noon - h / 15), date.Date.AddHours(noon + h / 15));
        }

        internal static void Place(JToken bd, out double latitude, out double longitude, out double zone)
        {
            latitude = Chart.Sexagesimal(Store.Text(bd, "Lattitude"), out char ns) * (ns == 'S' ? -1 : 1);
            longitude = Chart.Sexagesimal(Store.Text(bd, "Longitude"), out char ew) * (ew == 'W' ? -1 : 1);
            zone = Chart.Sexagesimal(Store.Text(bd, "TimeZone"), out _);
        }

        internal static Chart ChartAtLocal(DateTime local, JToken bd)
        {
            Place(bd, out double lat, out double lon, out double zone);
            int ayanamsa = int.TryParse(Store.Text(bd, "ayanmasa"), out int a) ? a : 256;
            return Chart.At(local.AddHours(-zone), lat, lon, ayanamsa, false);
        }

        static string SignAndDegree(double longitude) => Signs[(int)(longitude / 30)] + " " + Chart.Dms(longitude);

        /// <summary>When the index changes next after a local time (searched in 10-minute steps, then halved to a minute).</summary>
        static string Ending(DateTime from, JToken bd, Func<Chart, int> index)
        {
            int now = index(ChartAtLocal(from, bd));
            DateTime low = from, high = from;
            for (int k = 0; k < 600; k++)
            {
                high = high.AddMinutes(10);
                if (index(ChartAtLocal(high, bd)) != now) break;
                low = high;
            }
            while ((high - low).TotalMinutes > 1)
            {
                var mid = low.AddTicks((high - low).Ticks / 2);
                if (index(ChartAtLocal(mid, bd)) == now) low = mid; else high = mid;
            }
            return high.ToString("dd-MM-yyyy HH:mm");
        }

        public static Dictionary<string, string> Panchang(JToken bd)
        {
            var birth = Chart.Of(bd);
            DateTime local = new DateTime(int.Parse(Store.Text(bd, "Year")), int.Parse(Store.Text(bd, "Month")), int.Parse(Store.Text(bd, "Date")));
            Place(bd, out double lat, out double lon, out double zone);
            var sunrise = SunTimes(local, lat, lon, zone).rise;
            var rise = ChartAtLocal(sunrise, bd);
            int birthTithi = birth.Tithi(), moonNak = birth.Nakshatra(2);
            var values = new Dictionary<string, string>
            {
                ["Vikram_Samvat"] = (local.Year + 57).ToString(),
                ["Saka_Samvat"] = (local.Year - 78).ToString(),
                ["Month"] = months[(birth.Sign(1) + 1) % 12],
                ["Paksha"] = birthTithi <= 15 ? "Shukla" : "Krishna",
                ["Sun_At_Birth"] = SignAndDegree(birth.Longitude[1]),
                ["Moon_At_Birth"] = SignAndDegree(birth.Longitude[2]),
                ["Tithi_At_Birth"] = TithiName(birthTithi),
                ["Nak_At_Birth"] = Nakshatras[moonNak],
                ["Yoga_At_Birth"] = yogas[YogaOf(birth)],
                ["Karan_At_Birth"] = KaranaName(birth),
                ["Sunrise_Time"] = sunrise.ToString("HH:mm"),
                ["Sun_At_Sunrise"] = SignAndDegree(rise.Longitude[1]),
                ["Moon_At_Sunrise"] = SignAndDegree(rise.Longitude[2]),
                ["Tithi_At_Sunrise"] = TithiName(rise.Tithi()),
                ["Nak_At_Sunrise"] = Nakshatras[rise.Nakshatra(2)],
                ["Yoga_At_Sunrise"] = yogas[YogaOf(rise)],
                ["Karan_At_Sunrise"] = KaranaName(rise),
                ["Titi_Endign_Time"] = Ending(sunrise, bd, TithiOf),
                ["Nak_Ending_Time"] = Ending(sunrise, bd, c => c.Nakshatra(2)),
                ["Yoga_Ending_Time"] = Ending(sunrise, bd, YogaOf),
                ["Karan_Ending_Time"] = Ending(sunrise, bd, c => (int)(Chart.Norm(c.Longitude[2] - c.Longitude[1]) / 6)),
            };
            // Bhayat: how much of the birth nakshatra the Moon had run at birth; Bhabhog: the whole of it (ghatis).
            double span = 360.0 / 27, done = birth.Longitude[2] - moonNak * span, speed = birth.Speed[2];
            values["Bhayat"] = (done / speed * 60).ToString("0.00");
            values["Bhabhoge"] = (span / speed * 60).ToString("0.00");
            return values;
        }

        /// <summary>
        /// The horas of the birth day: row 0 unused, rows 1-12 the day's and 13-24 the night's, each
        /// [planet index, start time]; the first day hora is the weekday's lord, then the Chaldean order.
        /// </summary>
        public static string[,] Hora(JToken bd)
        {
            DateTime day = new DateTime(int.Parse(Store.Text(bd, "Year")), int.Parse(Store.Text(bd, "Month")), int.Parse(Store.Text(bd, "Date")));
            Place(bd, out double lat, out double lon, out double zone);
            var (rise, set) = SunTimes(day, lat, lon, zone);
            var nextRise = SunTimes(day.AddDays(1), lat, lon, zone).rise;
            int[] chaldean = { 7, 5, 3, 1, 6, 4, 2 };
            int[] weekdayLord = { 1, 2, 3, 4, 5, 6, 7 };
            int first = Array.IndexOf(chaldean, weekdayLord[(int)day.DayOfWeek]);
            var hora = new string[25, 2];
            hora[0, 0] = "0";
            hora[0, 1] = day.ToString("dd-MM-yyyy");
            for (int i = 0; i < 24; i++)
            {
                DateTime start = i < 12 ? rise.AddTicks((set - rise).Ticks / 12 * i) : set.AddTicks((nextRise - set).Ticks / 12 * (i - 12));
                hora[i + 1, 0] = chaldean[(first + i) % 7].ToString();
                hora[i + 1, 1] = start.ToString("HH:mm");
            }
            return hora;
        }

        /// <summary>Naisargik, Tatkalik and Panchda maitri: three tables read at [1..9, 1..9] (Sun..Ketu).</summary>
        public static List<string[,]> Maitri(Chart chart)
        {
            var tables = new List<string[,]> { new string[10, 10], new string[10, 10], new string[10, 10] };
            string[] three = { "Shatru", "Sam", "Mitra" };
            for (int a = 1; a <= 9; a++)
            {
                tables[0][a, 0] = tables[1][a, 0] = tables[2][a, 0] = Planets[a];
                tables[0][0, a] = tables[1][0, a] = tables[2][0, a] = Planets[a];
                for (int b = 1; b <= 9; b++)
                {
                    if (a == b)
                    {
                        tables[0][a, b] = tables[1][a, b] = tables[2][a, b] = "-";
                        continue;
                    }
                    int nat = natural[a - 1, b - 1];
                    int distance = (chart.Sign(b) - chart.Sign(a) + 12) % 12 + 1;
                    int temp = new[] { 2, 3, 4, 10, 11, 12 }.Contains(distance) ? 1 : -1;
                    int sum = nat + temp;
                    tables[0][a, b] = three[nat + 1];
                    tables[1][a, b] = temp > 0 ? "Mitra" : "Shatru";
                    tables[2][a, b] = new[] { "Ati-Shatru", "Shatru", "Sam", "Mitra", "Ati-Mitra" }[sum + 2];
                }
            }
            return tables;
        }

        public static Dictionary<string, string> Avakhada(Chart chart)
        {
            int moonSign = chart.Sign(2), nak = chart.Nakshatra(2);
            double span = 360.0 / 27;
            int pada = (int)((chart.Longitude[2] - nak * span) / (span / 4));
            string syllable = syllables[nak].Split(' ')[pada];
            char first = char.ToUpperInvariant(syllable[0]);
            string varga = "AEIOU".Contains(first) ? "A" : "KG".Contains(first) ? "Ka" : "C".Contains(first) ? "Cha" : "TD".Contains(first) ? "Ta" : "PBM".Contains(first) ? "Pa" : "YRLV".Contains(first) ? "Ya" : "Sha";
            int moonHouse = (moonSign - chart.Sign(0) + 12) % 12 + 1;
            return new Dictionary<string, string>
            {
                ["Varna"] = VarnaNames[Varna[moonSign]],
                ["Vashya"] = Vashya[moonSign],
                ["Tara"] = "Janma",
                ["Yoni"] = Yoni[nak],
                ["Graha_Maitri"] = Planets[SignLord[moonSign]],
                ["Graha_Gana"] = GanaNames[Gana[nak]],
                ["Bhakoot"] = Signs[moonSign],
                ["Nadi"] = NadiNames[Nadi[nak]],
                ["Yunja"] = nak >= 5 && nak <= 17 ? "Madhya" : nak >= 18 && nak <= 24 ? "Antya" : "Poorva",
                ["Hansak"] = new[] { "Agni", "Bhumi", "Vayu", "Jal" }[moonSign % 4],
                ["Janam_Alphabet"] = syllable,
                ["Namakshar_Varga"] = varga,
                ["Janam_Rashi_paya"] = paya[new[] { 0, 1, 2, 3, 1, 0, 2, 3, 1, 2, 0, 3 }[moonHouse - 1]],
                ["Janam_Nak_Paya"] = paya[nak % 4],
                ["Janam_Rashi_Lord"] = Planets[SignLord[moonSign]],
                ["Janam_Nak_Charan"] = (pada + 1).ToString(),
                ["Janam_Nak_Lord"] = Planets[Chart.NakshatraLord[nak % 9]],
            };
        }

        internal static readonly string[] houseMatters = { "self and health", "wealth and family", "courage and siblings", "home and mother", "children and learning", "enemies and illness", "marriage and partners", "longevity and secrets", "fortune and religion", "career and status", "gains and friends", "expenses and foreign lands" };
        static readonly string[] remedies =
        {
            "", "Offer water to the rising Sun; respect your father.", "Keep silver with you; respect your mother; offer milk.",
            "Donate red lentils on Tuesdays; keep brothers close.", "Feed green fodder to cows; wear green on Wednesdays.",
            "Offer yellow sweets on Thursdays; respect teachers.", "Donate white clothes on Fridays; keep yourself clean.",
            "Serve the poor and labourers; donate black sesame on Saturdays.", "Donate blue cloth; keep a silver square with you.",
            "Feed dogs; donate a blanket to a temple.", "Help the elderly; avoid sudden ventures.", "Keep calm; meditate by water.",
        };

        /// <summary>
        /// Common/getGrahPhal: for planets 1 to 11, "i-Grahphal" (its effects, from its sign and house) and
        /// "i-Upaay" (its remedies), each a JSON array of texts.
        /// </summary>
        public static Dictionary<string, string> GrahPhal(Chart chart)
        {
            var result = new Dictionary<string, string>();
            for (int p = 1; p <= 11; p++)
            {
                int house = (chart.Sign(p) - chart.Sign(0) + 12) % 12;
                string strength = chart.Sign(p) == new[] { -1, 0, 1, 9, 5, 3, 11, 6, 1, 7, -1, -1 }[p] ? "strong (exalted)" : chart.Speed[p] < 0 && p != 8 && p != 9 ? "retrograde" : "steady";
                var effects = new[]
                {
                    Planets[p] + " in " + Signs[chart.Sign(p)] + ", in the " + (house + 1) + Suffix(house + 1) + " house: it acts on " + houseMatters[house] + ".",
                    "Its influence is " + strength + "; its lord is " + Planets[SignLord[chart.Sign(p)]] + ".",
                };
                result[p + "-Grahphal"] = Newtonsoft.Json.JsonConvert.SerializeObject(effects);
                result[p + "-Upaay"] = Newtonsoft.Json.JsonConvert.SerializeObject(new[] { remedies[p] });
            }
            return result;
        }

        internal static string Suffix(int n) => n == 1 ? "st" : n == 2 ? "nd" : n == 3 ? "rd" : "th";

        /// <summary>The rising sign through a day at a place: each sign with the local times it rises and sets.</summary>
        public static List<Dictionary<string, string>> DailyLagna(JToken bd)
        {
            DateTime day = new DateTime(int.Parse(Store.Text(bd, "Year")), int.Parse(Store.Text(bd, "Month")), int.Parse(Store.Text(bd, "Date")));
            var rows = new List<Dictionary<string, string>>();
            DateTime from = day;
            int sign = ChartAtLocal(day, bd).Sign(0);
            for (DateTime t = day.AddMinutes(2); t <= day.AddDays(1); t = t.AddMinutes(2))
            {
                int now = ChartAtLocal(t, bd).Sign(0);
                if (now == sign && t < day.AddDays(1))
                    continue;
                rows.Add(new Dictionary<string, string> { ["Rashi"] = sign.ToString(), ["Start"] = from.ToString("HH:mm"), ["End"] = t.ToString("HH:mm") });
                from = t;
                sign = now;
            }
            return rows;
        }

        public static void Map(WebApplication app)
        {
            app.MapPost("/panchang/getPanchangDetails", async (HttpRequest request) => Store.Json(Panchang(await Store.Body(request))));
            app.MapPost("/panchang/getDailyLagna", async (HttpRequest request) => Store.Json(DailyLagna(await Store.Body(request))));
            app.MapPost("/Common/getGrahPhal", async (HttpRequest request) => Store.Json(GrahPhal(Chart.Of(await Store.Body(request)))));
            app.MapPost("/panchang/hora", async (HttpRequest request) => Store.Json(Hora(await Store.Body(request))));
            app.MapPost("/Horo/getMaitri", async (HttpRequest request) => Store.Json(Maitri(Chart.Of(await Store.Body(request)))));
            app.MapPost("/AvakhdaChakra/getAvakhda", async (HttpRequest request) => Store.Json(Avakhada(Chart.Of(await Store.Body(request)))));
            app.MapPost("/horo/getPP", async (HttpRequest request) => Store.Json(PlanetRows(Chart.Of(await Store.Body(request)))));
        }

        /// <summary>The planet table (planetposition's pages): names, D:M:S, nakshatra and pad, and the KP lords.</summary>
        public static List<Dictionary<string, string>> PlanetRows(Chart chart) => Enumerable.Range(0, 10).Select(i =>
        {
            double lon = chart.Longitude[i], span = 360.0 / 27;
            int nak = (int)(lon / span);
            return new Dictionary<string, string>
            {
                ["Planet"] = Planets[i],
                ["Rashi"] = Signs[(int)(lon / 30)],
                ["Degree"] = Chart.Dms(lon),
                ["SignLord"] = Planets[SignLord[(int)(lon / 30)]],
                ["Nakshatra"] = Nakshatras[nak],
                ["Pad"] = ((int)((lon - nak * span) / (span / 4)) + 1).ToString(),
                ["NakshatraLord"] = Planets[Chart.NakshatraLord[nak % 9]],
                ["SubLord"] = Planets[Chart.SubLord(lon, 1)],
                ["SubSubLord"] = Planets[Chart.SubLord(lon, 2)],
            };
        }).ToList();
    }
}