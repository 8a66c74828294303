using System;
using System.Linq;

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

        public static string getNameNum(string name, bool chaldean) => throw new NotImplementedException("name number: numerology issue");

        public static string getFriendlyNums(int no) => throw new NotImplementedException("friendly numbers: numerology issue");

        public static string getUNFriendlyNums(int no) => throw new NotImplementedException("unfriendly numbers: numerology issue");

        public static void getnumPRedictionres() => throw new NotImplementedException("numerology report: numerology issue");
    }
}
