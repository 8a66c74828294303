/*
 * Shows the second entry of a JSON string array saved in the app properties under DailyPrediction,
 * one sentence per line, beneath a heading naming the current month.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using birthData.Gen_Classes;
using Newtonsoft.Json;

namespace birthData.Pages.Numerology
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgMonthlyPred : ContentPage
    {
        bool appear = false;

        public pgMonthlyPred()
        {
            InitializeComponent();
        }


        protected override void OnAppearing()
        {
            // The flag is set only after a successful load, so a failed load is retried each time
            // the page appears.
            if (!appear)
            {
                appearPage();
            }
        }

        public void appearPage()
        {
            DateTime currdt = DateTime.Now;

            string predictionJson = "";

            try
            {
                // A missing key leaves the string empty, so the parse below fails and the labels
                // stay unchanged.
                predictionJson = (App.Current.Properties["DailyPrediction"]).ToString();
            }
            catch (Exception e)
            {

            }

            try
            {
                // Splitting on '.' drops the periods, and Join then puts each piece on its own
                // line.
                String[] preds = JsonConvert.DeserializeObject<String[]>(predictionJson)[1].Split('.');
                lblthisMonth.Text = Gen_Classes.clsLanguage.getLanguageString("This Month ") + Gen_Classes.clsGen.monthname[currdt.Month - 1] + Gen_Classes.clsLanguage.getLanguageString(" for You");
                lblthiosmonthres.Text = String.Join("\n", preds);
                appear = true;
            }
            catch (Exception e) { 

            }
        }
    }
}
