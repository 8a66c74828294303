/*
 * Shows a yearly prediction the first time the page appears. It makes sure the "DailyPrediction"
 * application property exists, fetching it if needed, then deserializes it as a JSON string array
 * and shows its third element under a localized heading built around the current year.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages.Numerology
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgYearlyPred : ContentPage
    {
      
        /// <summary>
        /// Set only after a successful display, so a failed load is retried on the next appearance.
        /// </summary>
        bool appear;
        public pgYearlyPred()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            if (!appear){
                appearPage();
            }
          
        }

        public void appearPage(){
            try
            {
                // A missing key makes this read throw, and the catch then runs the fetch routine.
                Application.Current.Properties["DailyPrediction"].ToString();
            }
            catch (Exception)
            {
                AstroClasses.clsPredictions.getDailyPredictionres();
            }
            try
            {
                string[] robj = Newtonsoft.Json.JsonConvert.DeserializeObject<string[]>(Application.Current.Properties["DailyPrediction"].ToString());
                DateTime dt = DateTime.Now;
                lblHeading.Text = Gen_Classes.clsLanguage.getLanguageString("The Year ") + dt.Year.ToString() + Gen_Classes.clsLanguage.getLanguageString(" for You");
                // If the array has fewer than three elements or any step throws, the empty catch
                // leaves both labels unchanged.
                lblRes.Text = robj[2];
                appear = true;
            }
            catch (Exception)
            {
            }
        }
    }
}
