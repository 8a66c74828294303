using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashaView : ContentView
    {
    }

    public class dashaFound
    {
        public string Plname { get; set; }
        /// <summary>
        /// Dates are kept as plain strings, never parsed or validated here.
        /// </summary>
        public string StartDt { get; set; }
        public string endDt { get; set; }
    }
}
