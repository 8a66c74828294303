using System;
using System.Collections.Generic;

namespace birthData.AstroClasses
{
    /// <summary>KP significators: the houses a planet signifies in a chart.</summary>
    public static class clsSignificators
    {
        public static int[] getSignificationPL(int planet, List<Dictionary<string, string>> lst, int rotate = 0, bool addrashi = false)
            => throw new NotImplementedException("significators: horoscope issue");
    }
}
