namespace birthData.AstroClass
{
    /// <summary>
    /// Vimshottari and Yogini dasha periods. PlanetSeq maps a Vimshottari sequence index to its planet
    /// (Ketu, Venus, Sun, Moon, Mars, Rahu, Jupiter, Saturn, Mercury).
    /// </summary>
    public class Dasavimyogini
    {
        public static int[] PlanetSeq = { 9, 6, 1, 2, 3, 8, 5, 7, 4 };
    }
}
