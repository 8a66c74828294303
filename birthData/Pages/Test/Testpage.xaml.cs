/*
 * Draws the current lagna chart as a western wheel through westernChart, built once in the
 * constructor. When no chart is loaded, a notice label is shown instead. Later changes to the
 * chart do not reach an open page.
 */
using birthData.AstroClasses;
using birthData.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Test
{
    /// <summary>The current chart as a western (zodiac wheel) chart.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Testpage : ContentPage
    {
        public Testpage()
        {
            InitializeComponent();
            if (clsAstroCalc.lagnachart == null)
                lblNoChart.IsVisible = true;
            else
                stkChart.Children.Add(new westernChart(clsAstroCalc.lagnachart));
        }
    }
}
