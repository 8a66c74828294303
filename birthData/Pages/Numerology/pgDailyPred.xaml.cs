/*
 * Fills today's and tomorrow's prediction labels from a JSON string array stored under the
 * "DailyPrediction" application property, and retries on each appearance until one fill succeeds.
 */
namespace birthData.Pages.Numerology
{
    using System;
    using birthData.Gen_Classes;
    using Newtonsoft.Json;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgDailyPred : ContentPage
    {
        /// <summary>
        /// Set only after the labels are filled, so a failed parse leaves it false and OnAppearing
        /// tries again.
        /// </summary>
        bool appear;
        public pgDailyPred()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            if (!appear)
            {
                appearPage();
            }
        }

        public void appearPage()
        {
            var today = DateTime.Now;
            var DailyPrediction = "";
            try
            {
                // A missing key throws here, the text stays empty, and the next block then fails
                // quietly.
                DailyPrediction = Application.Current.Properties["DailyPrediction"].ToString();
            }
            catch (Exception)
            {

            }

            try
            {

                // Element 0 holds today's text and element 3 tomorrow's; an array with fewer than
                // four elements throws and is caught below.
                var destSt = JsonConvert.DeserializeObject<string[]>(DailyPrediction);
                var desSt0 = destSt[0].Split('.');
                var tomorrow = destSt[3].Split('.');
                var ttd = destSt[1].Split('.');
                lbltoday.Text = clsLanguage.getLanguageString("Today ") + today.ToString("dd-MM-yyyy") + clsLanguage.getLanguageString(" for You");
                // Sentences go on separate lines, so "Rest. Walk" shows as "Rest" and " Walk".
                lbltodayres.Text = string.Join("\n", desSt0);

                lblnextday.Text = clsLanguage.getLanguageString("Tomorrow ") + today.AddDays(1).ToString("dd-MM-yyyy") + clsLanguage.getLanguageString(" for You");
                lblnextdayres.Text = string.Join("\n", tomorrow);
                appear = true;
            }
            catch (Exception )
            {

            }

        }
    }
}
