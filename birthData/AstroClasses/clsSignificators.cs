using System;
using System.Collections.Generic;
using System.Linq;

namespace birthData.AstroClasses
{
    /// <summary>The houses a planet signifies in a chart.</summary>
    public static class clsSignificators
    {
        /// <summary>
        /// The houses a planet signifies, counted from the Ascendant's sign (houses moved on by rotate when
        /// the chart is rotated): first the house it occupies, then the houses whose signs it owns (0 where it
        /// owns none). lst holds the chart's rows by planet index, with "Rashi" (0-based); row 0 is the
        /// Ascendant. With addrashi, the owned signs (1-12) follow the houses.
        /// </summary>
        public static int[] getSignificationPL(int planet, List<Dictionary<string, string>> lst, int rotate = 0, bool addrashi = false)
        {
            int ascSign = Convert.ToInt32(lst[0]["Rashi"]);
            int house(int sign) => ((sign - ascSign - rotate) % 12 + 24) % 12 + 1;
            var owned = Enumerable.Range(0, 12).Where(s => clsAstroCalc.SignLord[s] == planet).ToList();
            var result = new List<int> { planet < lst.Count ? house(Convert.ToInt32(lst[planet]["Rashi"])) : 0 };
            result.AddRange(owned.Select(house));
            while (result.Count < 3)
                result.Add(0);
            if (addrashi)
                result.AddRange(owned.Select(s => s + 1));
            return result.ToArray();
        }
    }
}
