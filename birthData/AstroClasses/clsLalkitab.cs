namespace birthData.AstroClasses
{
    /// <summary>
    /// The Lal Kitab tables, one row per house of the Kalpurush chart (Aries in the first house).
    /// Planet indexes: 1 Sun, 2 Moon, 3 Mars, 4 Mercury, 5 Jupiter, 6 Venus, 7 Saturn, 8 Rahu, 9 Ketu.
    /// </summary>
    public static class clsLalkitab
    {
        /// <summary>The lord of each house's sign.</summary>
        public static int[][] arrrashiMalikGrah = { new[] { 3 }, new[] { 6 }, new[] { 4 }, new[] { 2 }, new[] { 1 }, new[] { 4 }, new[] { 6 }, new[] { 3 }, new[] { 5 }, new[] { 7 }, new[] { 7 }, new[] { 5 } };

        /// <summary>The planets whose permanent house (pakka ghar) each house is.</summary>
        public static int[][] arrGrahPakkeGhar = { new[] { 1 }, new[] { 5 }, new[] { 3 }, new[] { 2 }, new[] { 5 }, new[] { 9 }, new[] { 6, 4 }, new[] { 3, 7 }, new[] { 5 }, new[] { 7 }, new[] { 5 }, new[] { 8 } };

        /// <summary>The planets exalted in each house.</summary>
        public static int[][] arrrashiucchGrah = { new[] { 1 }, new[] { 2 }, new[] { 8 }, new[] { 5 }, new int[0], new[] { 4 }, new[] { 7 }, new int[0], new[] { 9 }, new[] { 3 }, new int[0], new[] { 6 } };

        /// <summary>The planets debilitated in each house.</summary>
        public static int[][] arrrashineechGrah = { new[] { 7 }, new int[0], new[] { 9 }, new[] { 3 }, new int[0], new[] { 6 }, new[] { 1 }, new[] { 2 }, new[] { 8 }, new[] { 5 }, new int[0], new[] { 4 } };

        /// <summary>The planet of fortune (kismat) of each house.</summary>
        public static int[] arrKismat = { 3, 2, 4, 2, 1, 9, 6, 2, 5, 7, 5, 8 };
    }
}
