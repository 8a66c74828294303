/*
 * Tabbed page that shows a heading assembled from translated words, lets the user re-edit birth
 * input and then refresh three tabs, and returns to the navigation root when the home image is
 * tapped.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages.Predictions
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class tabPrediction : TabbedPage
	{
		public tabPrediction()
		{
			InitializeComponent();
            lblheading.Text = Gen_Classes.clsLanguage.getLanguageString("Daily") + ", " +  Gen_Classes.clsLanguage.getLanguageString("Monthly") + " " + Gen_Classes.clsLanguage.getLanguageString("&") + " " + Gen_Classes.clsLanguage.getLanguageString("Yearly") + " " + Gen_Classes.clsLanguage.getLanguageString("Prediction");

        }

        async void btnEditBirthData_Clicked(object sender, EventArgs e)
        {
            // A null popup result ends the handler with nothing refreshed.
            if (await Popups.bdShortInput.editNumerologyInput() == null)
                return;
            // Daily prediction results are fetched before the three tabs are refreshed.
            AstroClasses.clsPredictions.getDailyPredictionres();
            pg2.appearPage();
            pg4.appearPage();
            pg3.appearPage();
        }
        void imgHome_Tapped(System.Object sender, System.EventArgs e)
        {
            // The pop is not awaited.
            Navigation.PopToRootAsync();

        }
    }
}
