using System;
using birthData.AstroClasses;

namespace birthData.AstroClass
{
    /// <summary>
    /// Vimshottari and Yogini dasha periods from the Moon's longitude at birth. PlanetSeq maps a Vimshottari
    /// sequence index to its planet (Ketu, Venus, Sun, Moon, Mars, Rahu, Jupiter, Saturn, Mercury). Each
    /// period is [sequence index, end date ("yyyy-MM-dd HH:mm:ss")]; the maha periods run from the one the
    /// Moon's nakshatra was in at birth (10 of them), each holding its 9 antar periods, each of those its 9
    /// pratyantar periods and each of those its 9 sookshma periods.
    /// </summary>
    public class Dasavimyogini
    {
        public static int[] PlanetSeq = { 9, 6, 1, 2, 3, 8, 5, 7, 4 };

        /// <summary>The Yogini dashas (Mangala to Sankata) as Vimshottari sequence indexes of their planets, and their years.</summary>
        public static readonly int[] YoginiSeq = { 3, 2, 6, 4, 8, 7, 1, 5 };
        public static readonly double[] YoginiYears = { 1, 2, 3, 4, 5, 6, 7, 8 };

        const double daysPerYear = 365.25;
        const string format = "yyyy-MM-dd HH:mm:ss";

        public string[,] mahaDasha = new string[10, 2];
        public string[,,] antarDasha = new string[10, 9, 2];
        public string[,,,] pratyantarDasha = new string[10, 9, 9, 2];
        public string[,,,,] sookshamDasha = new string[10, 9, 9, 9, 2];
        /// <summary>The Yogini maha periods from birth over 72 years: [sequence index, end date].</summary>
        public string[,] yoginiDasha = new string[17, 2];
        /// <summary>When the first maha period began (before birth, by the part the Moon had already run).</summary>
        public DateTime start;
        /// <summary>When the first Yogini period began.</summary>
        public DateTime yoginiStart;

        public Dasavimyogini(double moonLongitude, DateTime birth)
        {
            double nakSpan = 360.0 / 27;
            int nak = (int)(moonLongitude / nakSpan);
            double passed = (moonLongitude - nak * nakSpan) / nakSpan;
            int first = nak % 9;
            start = birth.AddDays(-passed * clsAstroCalc.DashaYears[first] * daysPerYear);
            DateTime from = start;
            for (int m = 0; m < 10; m++)
            {
                int maha = (first + m) % 9;
                double mahaYears = clsAstroCalc.DashaYears[maha];
                mahaDasha[m, 0] = maha.ToString();
                DateTime antarFrom = from;
                for (int a = 0; a < 9; a++)
                {
                    int antar = (maha + a) % 9;
                    double antarYears = mahaYears * clsAstroCalc.DashaYears[antar] / 120;
                    antarDasha[m, a, 0] = antar.ToString();
                    DateTime pratyantarFrom = antarFrom;
                    for (int p = 0; p < 9; p++)
                    {
                        int pratyantar = (antar + p) % 9;
                        double pratyantarYears = antarYears * clsAstroCalc.DashaYears[pratyantar] / 120;
                        pratyantarDasha[m, a, p, 0] = pratyantar.ToString();
                        DateTime sookshmaFrom = pratyantarFrom;
                        for (int s = 0; s < 9; s++)
                        {
                            int sookshma = (pratyantar + s) % 9;
                            sookshmaFrom = sookshmaFrom.AddDays(pratyantarYears * clsAstroCalc.DashaYears[sookshma] / 120 * daysPerYear);
                            sookshamDasha[m, a, p, s, 0] = sookshma.ToString();
                            sookshamDasha[m, a, p, s, 1] = sookshmaFrom.ToString(format);
                        }
                        pratyantarFrom = pratyantarFrom.AddDays(pratyantarYears * daysPerYear);
                        pratyantarDasha[m, a, p, 1] = pratyantarFrom.ToString(format);
                    }
                    antarFrom = antarFrom.AddDays(antarYears * daysPerYear);
                    antarDasha[m, a, 1] = antarFrom.ToString(format);
                }
                from = from.AddDays(mahaYears * daysPerYear);
                mahaDasha[m, 1] = from.ToString(format);
            }

            // Yogini: the nakshatra counted from Ashwini plus 3, over the eight Yoginis, gives the first.
            int yogini = (nak + 3) % 8;
            DateTime yoginiFrom = yoginiStart = birth.AddDays(-passed * YoginiYears[yogini] * daysPerYear);
            for (int y = 0; y < yoginiDasha.GetLength(0); y++)
            {
                int current = (yogini + y) % 8;
                yoginiFrom = yoginiFrom.AddDays(YoginiYears[current] * daysPerYear);
                yoginiDasha[y, 0] = YoginiSeq[current].ToString();
                yoginiDasha[y, 1] = yoginiFrom.ToString(format);
            }
        }
    }
}
