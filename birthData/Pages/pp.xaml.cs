/*
 * Writes thirteen fixed abbreviations into the label lblplanet, one per line, when the view is
 * constructed. Two private helpers each return a fixed thirteen-entry array.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pp : ContentView
    {
        public pp()
        {
            // This must run first because it creates lblplanet from the XAML, and the loop below
            // writes to that label.
            InitializeComponent();
            string[] planet = new string[] 
            { 
                "Lag",
                "Sun",
                "Mon",
                "Mar",
                "Mer",
                "Jup",
                "Ven",
                "Sat",
                "Rah",
                "Ket",
                "Ura",
                "Nep",
                "Plu"
            };
            for (int i = 0; i < planet.Length; i++)
            {
                // The loop appends rather than replaces, so any text set in the XAML stays in
                // front, and every entry, the last one included, ends with \r\n.
                lblplanet.Text += $"{planet[i]}" + "\r\n";
            }
        }
        /// <summary>
        /// Builds a new thirteen-entry array on each call, the same count as the constructor's
        /// list.
        /// </summary>
        private string[] sign()
        {
            string[] signs = new string[] 
            {
                "Cap",
                "Vir",
                "Sag",
                "Ari",
                "Lib",
                "Sag",
                "Can",
                "Cap",
                "Tau",
                "Sco",
                "Ari",
                "Aqu",
                "Sag"
            };
            return signs;
        }
        /// <summary>
        /// Returns the same thirteen values, in the same order, as sign().
        /// </summary>
        private string[] degree()
        {
            string[] sign = new string[]
            {
                "Cap",
                "Vir",
                "Sag",
                "Ari",
                "Lib",
                "Sag",
                "Can",
                "Cap",
                "Tau",
                "Sco",
                "Ari",
                "Aqu",
                "Sag"
            };
            return sign;
        }
    }
}
