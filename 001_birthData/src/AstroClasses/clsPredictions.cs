using System;
using System.Collections.Generic;

namespace birthData.AstroClasses
{
    /// <summary>Predictions the app derives from the chart (gems, Kaal Sarp) and the names by nakshatra.</summary>
    public class clsPredictions
    {
        public static List<nakbyname> lstNakByNames = new List<nakbyname>();

        public static string[,] getGemsPrediction(double[] pp) => throw new NotImplementedException("gems: predictions issue");

        public Dictionary<string, string> getKaalSarp(double[] pp) => throw new NotImplementedException("Kaal Sarp: predictions issue");

        public static void getDailyPredictionres() => throw new NotImplementedException("daily prediction: numerology issue");
    }
}
