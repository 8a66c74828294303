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

        /// <summary>Today's, this month's, this year's and tomorrow's numerology readings of the input into Properties["DailyPrediction"].</summary>
        public static void getDailyPredictionres()
        {
            var input = Gen_Classes.clsGen.getNumeroData();
            input.MyAPIKey = clsApi.MyAPIKey;
            string reply = clsApi.serializeData("numero/getDailyPrediction", input);
            if (reply.StartsWith("["))
                Xamarin.Forms.Application.Current.Properties["DailyPrediction"] = reply;
        }
    }
}
