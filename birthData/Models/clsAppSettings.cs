using System.Linq;
using Xamarin.Forms;

namespace birthData.Models
{
    /// <summary>
    /// The app's settings. The statics are what the pages read; an instance is what is saved as JSON
    /// under Preferences "AppSettings" (the settings and the planet colours as hex strings, Ascendant first).
    /// </summary>
    public class clsAppSettings
    {
        public static chartstyle ChartStyle = chartstyle.North;
        public static language DefaultLanguage = language.English;
        public static int Ayanamsha = (int)Ayanamsa.ayanNCLahari;
        public static ShortName plShortname = ShortName.Short;
        public static bool ShowUraNepPlu = false;
        public static bool rahuketu = false;
        public static bool showunicodetext = false;

        static readonly string[] defaultColors = { "#000000", "#FF0000", "#808080", "#B22222", "#008000", "#FFA500", "#FF69B4", "#0000FF", "#4B0082", "#8B4513", "#008080", "#000080", "#800000" };

        public static Color[] arrColor = defaultColors.Select(Color.FromHex).ToArray();

        public string[] arrcolor { get; set; } = (string[])defaultColors.Clone();

        // What is saved besides the colours: the current settings, which a loaded copy makes current again.
        public chartstyle chartStyle { get => ChartStyle; set => ChartStyle = value; }
        public language defaultLanguage { get => DefaultLanguage; set => DefaultLanguage = value; }
        public int ayanamsha { get => Ayanamsha; set => Ayanamsha = value; }
        public ShortName shortName { get => plShortname; set => plShortname = value; }
        public bool showUraNepPlu { get => ShowUraNepPlu; set => ShowUraNepPlu = value; }
        public bool trueRahuKetu { get => rahuketu; set => rahuketu = value; }
    }
}
