/*
 * Shows the Lal Kitab house positions page. The constructor sets the localised title, and on the
 * first appearance appearPage puts a fresh pphouseLalkitab view into stkmain.
 */
using birthData.AstroClasses;
using birthData.ContentViews.LalKitab;
using birthData.Gen_Classes;
using birthData.Models;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages.LalKitab
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgLalkitabhosuePos : ContentPage
    {
        public pgLalkitabhosuePos()
        {
            InitializeComponent();
            lblName.Text = clsLanguage.getLanguageString("Lal Kitab") + " " + clsLanguage.getLanguageString("House Positions");

            var lagnachart = clsAstroCalc.lagnachart;
        }

        public bool appear = false;
        protected override void OnAppearing()
        {
            if (appear == false)
            {
                appearPage();
                // Set after the view is built, so later returns to the page keep the existing
                // chart.
                appear = true;
            }
        }

        public void appearPage()
        {
            // Only the first ContentView child is removed, so a repeat call to appearPage replaces
            // the chart instead of stacking a second one.
            var chartcontrol = stkmain.Children.OfType<ContentView>().FirstOrDefault();
            if (chartcontrol != null)
            {
                stkmain.Children.Remove(chartcontrol);
            }

            stkmain.Children.Add(new pphouseLalkitab());
        }
    }
}
