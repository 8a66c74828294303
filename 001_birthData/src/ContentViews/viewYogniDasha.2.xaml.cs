using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using birthData.AstroClasses;
using birthData.subclasses;
using Supremes;

namespace birthData.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class viewYogniDasha : ContentView
    {
        /// <summary>
        /// Holds only the XAML-defined layout; no dasha data is loaded here.
        /// </summary>
        public viewYogniDasha()
        {
            InitializeComponent();
        }
    }
}
