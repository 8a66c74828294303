using System;
using System.Linq;
using Xamarin.Forms;

namespace birthData.Gen_Classes
{
    /// <summary>Numerology: digit and name numbers, friendly numbers, and the prediction report.</summary>
    public static class clsNumerology
    {
        /// <summary>The digits of the text summed and reduced to one digit (1-9); 0 when it has no digits.</summary>
        public static int calNumberTotal(string text)
        {
            int total = (text ?? "").Where(char.IsDigit).Sum(c => c - '0');
            while (total > 9)
                total = total.ToString().Sum(c => c - '0');
            return total;
        }

        // The Chaldean value of each letter A to Z.
        static readonly int[] chaldean = { 1, 2, 3, 4, 5, 8, 3, 5, 1, 1, 2, 3, 4, 5, 7, 8, 1, 2, 3, 4, 6, 6, 6, 5, 1, 7 };
        // Friendly and unfriendly numbers of each number 1 to 9 (index 0: none).
        static readonly string[] friendly = { "", "1,2,3,9", "1,2,3,5", "1,2,3,5,7,9", "1,5,6,7,8", "1,4,5,6", "4,5,6,8,9", "1,3,4,5,6", "4,5,6,8", "1,3,5,6,9" };
        static readonly string[] unfriendly = { "", "6,8", "4,8,9", "6", "2,9", "2", "1,2,3", "2,8,9", "1,2,9", "2,4,8" };

        /// <summary>The name number: its letters' values (Chaldean, else Pythagorean 1-9) summed and reduced to one digit.</summary>
        public static string getNameNum(string name, bool chaldean)
        {
            int total = (name ?? "").ToUpperInvariant().Where(c => c >= 'A' && c <= 'Z')
                .Sum(c => chaldean ? clsNumerology.chaldean[c - 'A'] : (c - 'A') % 9 + 1);
            return calNumberTotal(total.ToString()).ToString();
        }

        /// <summary>The numbers friendly to a number (1-9), as "1,2,3".</summary>
        public static string getFriendlyNums(int no) => no >= 0 && no < friendly.Length ? friendly[no] : "";

        public static string getUNFriendlyNums(int no) => no >= 0 && no < unfriendly.Length ? unfriendly[no] : "";

        /// <summary>The numerology report of the input (Properties["NumerologyInput"]) into Properties["Prediction"].</summary>
        public static void getnumPRedictionres()
        {
            var input = clsGen.getNumeroData();
            input.MyAPIKey = clsApi.MyAPIKey;
            string reply = clsApi.serializeData("numero/getNumPrediction", input);
            if (reply.StartsWith("["))
                Application.Current.Properties["Prediction"] = reply;
        }
    }
}
