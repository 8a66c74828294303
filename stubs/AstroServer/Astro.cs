/*
 * Turns a birth record into a sidereal chart. Of parses the local time, the time zone, the
 * war-time correction and the sexagesimal coordinates, then shifts to UT. At computes tropical
 * positions at jd and jd+1 (their wrapped difference is the daily speed), subtracts the ayanamsa,
 * and fills twelve cusps by dividing each quadrant (ascendant, IC, descendant, MC) into thirds.
 * The Horo/getbasicval route serialises these values as JSON strings. Birth data that raises a
 * format, argument or overflow error gets "Invalid Birth Data" instead.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AstroServer
{
    /// <summary>
    /// The plain astrology stand-in: approximate positions from mean orbital elements (Sun to Pluto), a short
    /// lunar series, the mean (or approximate true) node, the ascendant and MC from sidereal time, Porphyry
    /// house cusps, and the usual sidereal tables (signs, nakshatras and their Vimshottari lords). Good to about
    /// a degree; it does not try to be an ephemeris. Planet indexes: 0 Asc, 1 Sun, 2 Moon, 3 Mars, 4 Mercury,
    /// 5 Jupiter, 6 Venus, 7 Saturn, 8 Rahu, 9 Ketu, 10 Uranus, 11 Neptune, 12 Pluto.
    /// </summary>
    public class Chart
    {
        /// <summary>Sidereal longitudes by planet index.</summary>
        public double[] Longitude = new double[13];
        /// <summary>Daily motion by planet index (negative: retrograde).</summary>
        public double[] Speed = new double[13];
        /// <summary>Sidereal house cusps 1 to 12.</summary>
        public double[] Cusps = new double[12];
        public double Jd;

        /// <summary>Nakshatra lords, in the order of the 27 nakshatras from Ashwini (repeating every nine).</summary>
        public static readonly int[] NakshatraLord = { 9, 6, 1, 2, 3, 8, 5, 7, 4 };

        static readonly double[] dashaYears = { 7, 20, 6, 10, 7, 18, 16, 19, 17 };

        /// <summary>The KP lord of a longitude at a level: 0 the nakshatra's, 1 the sub's, 2 the sub-sub's.</summary>
        public static int SubLord(double longitude, int level)
        {
            double span = 360.0 / 27;
            int nak = (int)(longitude / span), start = nak % 9;
            double within = longitude - nak * span;
            for (int l = 1; l <= level; l++)
                for (int k = 0; k < 9; k++)
                {
                    int lord = (start + k) % 9;
                    double part = span * dashaYears[lord] / 120;
                    if (within < part || k == 8) { start = lord; span = part; break; }
                    within -= part;
                }
            return NakshatraLord[start];
        }

        /// <summary>The ayanamsa of the app's code (256-263) for a Julian day.</summary>
        public static double Ayanamsa(int code, double jd)
        {
            double years = (jd - 2451545.0) / 365.25;
            double lahiri = 23.853 + 50.29 / 3600.0 * years;
            switch (code)
            {
                case 257: return lahiri - 1.45;   // B. V. Raman
                case 258: return lahiri - 0.105;  // Krishnamurti
                case 259: return lahiri - 0.1;    // Krishnamurti II
                case 260: return 0;               // Sayana (tropical)
                case 261: return lahiri + 0.78;   // Sri Sanatan
                case 262: return lahiri - 0.9;    // Manu
                case 263: return lahiri + 0.38;   // SPS
                default: return lahiri;           // N. C. Lahiri
            }
        }

        /// <summary>The chart of a birth record (local date, time, time zone, war-time correction and place).</summary>
        public static Chart Of(JToken bd)
        {
            DateTime local = new DateTime(Int(bd, "Year"), Int(bd, "Month"), Int(bd, "Date"), Int(bd, "Hour"), Int(bd, "Minutes"), Int(bd, "Seconds"));
            double zone = Sexagesimal(Store.Text(bd, "TimeZone"), out _);
            double war = Int(bd, "WarTimeHour", 0) + Int(bd, "WarTimeMin", 0) / 60.0;
            if (Store.Text(bd, "WartimeSign") == "-")
                war = -war;
            double latitude = Sexagesimal(Store.Text(bd, "Lattitude"), out char ns) * (ns == 'S' ? -1 : 1);
            double longitude = Sexagesimal(Store.Text(bd, "Longitude"), out char ew) * (ew == 'W' ? -1 : 1);
            int ayanamsa = Int(bd, "ayanmasa", 256);
            bool trueNode = Store.Text(bd, "truerahuketu") == "True";
            DateTime ut = local.AddHours(-zone - war);
            return At(ut, latitude, longitude, ayanamsa, trueNode);
        }

        public static Chart At(DateTime ut, double latitude, double longitude, int ayanamsa, bool trueNode)
        {
            var chart = new Chart();
            double jd = JulianDay(ut);
            chart.Jd = jd;
            double ayan = Ayanamsa(ayanamsa, jd);
            double[] now = Tropical(jd, trueNode), next = Tropical(jd + 1, trueNode);
            for (int i = 1; i < 13; i++)
            {
                chart.Longitude[i] = Norm(now[i] - ayan);
                chart.Speed[i] = Norm(next[i] - now[i] + 180) - 180;
            }
            Angles(jd, latitude, longitude, out double asc, out double mc);
            chart.Longitude[0] = Norm(asc - ayan);
            chart.Speed[0] = 360;
            double[] angles = { asc, mc + 180, Norm(asc + 180), mc };
            for (int q = 0; q < 4; q++)
            {
                double from = angles[q], to = angles[(q + 1) % 4];
                double arc = Norm(to - from);
                for (int k = 0; k < 3; k++)
                    chart.Cusps[q * 3 + k] = Norm(from + arc * k / 3 - ayan);
            }
            return chart;
        }

        public int Sign(int planet) => (int)(Longitude[planet] / 30);

        public int Nakshatra(int planet) => (int)(Longitude[planet] / (360.0 / 27));

        /// <summary>Degrees within the sign as D:M:S.</summary>
        public static string Dms(double longitude)
        {
            double inSign = longitude % 30;
            int d = (int)inSign, m = (int)((inSign - d) * 60), s = (int)Math.Round(((inSign - d) * 60 - m) * 60);
            if (s == 60) { s = 0; m++; }
            if (m == 60) { m = 0; d++; }
            return d + ":" + m.ToString("00") + ":" + s.ToString("00");
        }

        /// <summary>The rows of the lagna chart: the ascendant and the nine planets, with sign, house and nakshatra.</summary>
        public List<Dictionary<string, string>> LagnaChart()
        {
            int ascSign = Sign(0);
            var rows = new List<Dictionary<string, string>>();
            for (int i = 0; i < 10; i++)
                rows.Add(new Dictionary<string, string>
                {
                    ["Planets"] = i.ToString(),
                    ["Rashi"] = Sign(i).ToString(),
                    ["House"] = ((Sign(i) - ascSign + 12) % 12 + 1).ToString(),
                    ["Degree"] = Dms(Longitude[i]),
                    ["Nakshatra"] = Nakshatra(i).ToString(),
                    ["NakshatraLord"] = NakshatraLord[Nakshatra(i) % 9].ToString(),
                });
            return rows;
        }

        /// <summary>The Horo/getbasicval reply: JSON texts of ppraw, ppF2, varga, lagnachartdetailed and Tithi.</summary>
        public Dictionary<string, string> BasicValues()
        {
            var varga = new int[13, 2];
            for (int i = 0; i < 13; i++)
            {
                varga[i, 0] = Sign(i);
                varga[i, 1] = (int)(Longitude[i] / (30.0 / 9)) % 12;
            }
            return new Dictionary<string, string>
            {
                ["ppraw"] = JsonConvert.SerializeObject(Longitude.Concat(Speed).ToArray()),
                ["ppF2"] = JsonConvert.SerializeObject(Cusps),
                ["varga"] = JsonConvert.SerializeObject(varga),
                ["lagnachartdetailed"] = JsonConvert.SerializeObject(LagnaChart()),
                ["Tithi"] = Tithi().ToString(),
            };
        }

        /// <summary>1 to 30: the lunar day, from the Moon's distance ahead of the Sun.</summary>
        public int Tithi() => (int)(Norm(Longitude[2] - Longitude[1]) / 12) + 1;

        public static double JulianDay(DateTime ut)
        {
            int y = ut.Year, m = ut.Month;
            if (m <= 2) { y--; m += 12; }
            int a = y / 100, b = 2 - a + a / 4;
            return Math.Floor(365.25 * (y + 4716)) + Math.Floor(30.6001 * (m + 1)) + ut.Day + b - 1524.5 + ut.TimeOfDay.TotalDays;
        }

        public static double Norm(double degrees) => ((degrees % 360) + 360) % 360;

        static double Rad(double d) => d * Math.PI / 180;

        static double Deg(double r) => r * 180 / Math.PI;

        // a, e, I, L, long. perihelion, long. node, and their rates per century (J2000 ecliptic).
        static readonly double[][] Elements =
        {
            new[] { 0.38709927, 0.20563593, 7.00497902, 252.25032350, 77.45779628, 48.33076593, 0.00000037, 0.00001906, -0.00594749, 149472.67411175, 0.16047689, -0.12534081 },
            new[] { 0.72333566, 0.00677672, 3.39467605, 181.97909950, 131.60246718, 76.67984255, 0.00000390, -0.00004107, -0.00078890, 58517.81538729, 0.00268329, -0.27769418 },
            new[] { 1.00000261, 0.01671123, -0.00001531, 100.46457166, 102.93768193, 0.0, 0.00000562, -0.00004392, -0.01294668, 35999.37244981, 0.32327364, 0.0 },
            new[] { 1.52371034, 0.09339410, 1.84969142, -4.55343205, -23.94362959, 49.55953891, 0.00001847, 0.00007882, -0.00813131, 19140.30268499, 0.44441088, -0.29257343 },
            new[] { 5.20288700, 0.04838624, 1.30439695, 34.39644051, 14.72847983, 100.47390909, -0.00011607, -0.00013253, -0.00183714, 3034.74612775, 0.21252668, 0.20469106 },
            new[] { 9.53667594, 0.05386179, 2.48599187, 49.95424423, 92.59887831, 113.66242448, -0.00125060, -0.00050991, 0.00193609, 1222.49362201, -0.41897216, -0.28867794 },
            new[] { 19.18916464, 0.04725744, 0.77263783, 313.23810451, 170.95427630, 74.01692503, -0.00196176, -0.00004397, -0.00242939, 428.48202785, 0.40805281, 0.04240589 },
            new[] { 30.06992276, 0.00859048, 1.77004347, -55.12002969, 44.96476227, 131.78422574, 0.00026291, 0.00005105, 0.00035372, 218.45945325, -0.32241464, -0.00508664 },
            new[] { 39.48211675, 0.24882730, 17.14001206, 238.92903833, 224.06891629, 110.30393684, -0.00031596, 0.00005170, 0.00004818, 145.20780515, -0.04062942, -0.01183482 },
        };

        static double[] Heliocentric(int body, double t)
        {
            var el = Elements[body];
            double a = el[0] + el[6] * t, e = el[1] + el[7] * t, inc = Rad(el[2] + el[8] * t);
            double L = el[3] + el[9] * t, peri = el[4] + el[10] * t, node = el[5] + el[11] * t;
            double M = Rad(Norm(L - peri)), w = Rad(peri - node), O = Rad(node);
            double E = M;
            for (int k = 0; k < 10; k++)
                E -= (E - e * Math.Sin(E) - M) / (1 - e * Math.Cos(E));
            double x = a * (Math.Cos(E) - e), y = a * Math.Sqrt(1 - e * e) * Math.Sin(E);
            double cw = Math.Cos(w), sw = Math.Sin(w), cO = Math.Cos(O), sO = Math.Sin(O), ci = Math.Cos(inc), si = Math.Sin(inc);
            return new[]
            {
                (cw * cO - sw * sO * ci) * x + (-sw * cO - cw * sO * ci) * y,
                (cw * sO + sw * cO * ci) * x + (-sw * sO + cw * cO * ci) * y,
                (sw * si) * x + (cw * si) * y,
            };
        }

        /// <summary>Tropical longitudes of date by planet index (index 0 unused).</summary>
        static double[] Tropical(double jd, bool trueNode)
        {
            double t = (jd - 2451545.0) / 36525, d = jd - 2451545.0;
            double precession = 1.396971 * t;
            var lon = new double[13];
            var earth = Heliocentric(2, t);
            double Geo(int body)
            {
                var p = Heliocentric(body, t);
                return Norm(Deg(Math.Atan2(p[1] - earth[1], p[0] - earth[0])) + precession);
            }
            lon[1] = Norm(Deg(Math.Atan2(-earth[1], -earth[0])) + precession);
            lon[4] = Geo(0);
            lon[6] = Geo(1);
            lon[3] = Geo(3);
            lon[5] = Geo(4);
            lon[7] = Geo(5);
            lon[10] = Geo(6);
            lon[11] = Geo(7);
            lon[12] = Geo(8);
            double Lm = 218.316 + 13.176396 * d, Mm = Rad(134.963 + 13.064993 * d), F = Rad(93.272 + 13.229350 * d);
            double D = Rad(297.850 + 12.190749 * d), Ms = Rad(357.529 + 0.98560028 * d);
            lon[2] = Norm(Lm + 6.289 * Math.Sin(Mm) + 1.274 * Math.Sin(2 * D - Mm) + 0.658 * Math.Sin(2 * D)
                + 0.214 * Math.Sin(2 * Mm) - 0.186 * Math.Sin(Ms) - 0.114 * Math.Sin(2 * F));
            double node = 125.04452 - 0.0529538083 * d;
            if (trueNode)
                node -= 1.4979 * Math.Sin(2 * (D - F));
            lon[8] = Norm(node);
            lon[9] = Norm(node + 180);
            return lon;
        }

        /// <summary>Tropical ascendant and MC of date.</summary>
        static void Angles(double jd, double latitude, double longitude, out double asc, out double mc)
        {
            double t = (jd - 2451545.0) / 36525;
            double gmst = 280.46061837 + 360.98564736629 * (jd - 2451545.0) + 0.000387933 * t * t;
            double ramc = Rad(Norm(gmst + longitude));
            double eps = Rad(23.4392911 - 0.0130042 * t);
            asc = Norm(Deg(Math.Atan2(Math.Cos(ramc), -(Math.Sin(ramc) * Math.Cos(eps) + Math.Tan(Rad(latitude)) * Math.Sin(eps)))));
            mc = Norm(Deg(Math.Atan2(Math.Sin(ramc), Math.Cos(ramc) * Math.Cos(eps))));
        }

        static int Int(JToken bd, string name, int byDefault = 0)
            => int.TryParse(Store.Text(bd, name), out int v) ? v : byDefault;

        /// <summary>"28.40N" (degrees.minutes and a direction) to degrees; the direction letter, if any, comes out.</summary>
        public static double Sexagesimal(string text, out char direction)
        {
            text = (text ?? "0").Trim();
            direction = text.Length > 0 && char.IsLetter(text[text.Length - 1]) ? char.ToUpperInvariant(text[text.Length - 1]) : ' ';
            if (direction != ' ')
                text = text.Substring(0, text.Length - 1);
            bool negative = text.StartsWith("-");
            var parts = text.TrimStart('-', '+').Split('.');
            double value = int.Parse(parts[0]) + (parts.Length > 1 && parts[1].Length > 0 ? int.Parse(parts[1].PadRight(2, '0').Substring(0, 2)) / 60.0 : 0);
            return negative ? -value : value;
        }

        public static void Map(WebApplication app)
        {
            app.MapPost("/Horo/getbasicval", async (HttpRequest request) =>
            {
                var bd = await Store.Body(request);
                try
                {
                    return Store.Json(Of(bd).BasicValues());
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
                {
                    return Store.Json(new { Message = "Invalid Birth Data" });
                }
            });
        }
    }
}
