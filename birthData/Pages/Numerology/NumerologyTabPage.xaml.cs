using birthData.Gen_Classes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages.Numerology
{
    /// <summary>The numerology report of Properties["NumerologyInput"]: one tab a subject.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NumerologyTabPage : TabbedPage
    {
        public NumerologyTabPage()
        {
            // The report pages read the prediction when they appear.
            if (!clsGen.CheckPropertiesContains("Prediction"))
                clsNumerology.getnumPRedictionres();
            InitializeComponent();
        }
    }
}
