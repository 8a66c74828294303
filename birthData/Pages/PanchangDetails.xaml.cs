/*
 * Shows the panchang for the current birth chart. The first time the page appears, setData posts
 * the chart's birth data to a remote API and reads the reply as a flat string-to-string map. It
 * then fills the labels with the birth details and the translated panchang values. The appear flag
 * stops later appearances from repeating the network call.
 */
using birthData.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using System.Net.Http;
using Xamarin.Forms.StyleSheets;
using Command = Xamarin.Forms.Command;


namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PanchangDetails : ContentPage
    {
        /// <summary>
        /// Starts as an empty response rather than null, so code reading this page's result before
        /// data arrives gets an empty object.
        /// </summary>
        public ResponsePanchang_Details result { get; set; } = new ResponsePanchang_Details();

        /// <summary>
        /// Stays false until setData reaches its end, so any early return makes the next appearance
        /// try again.
        /// </summary>
        public bool appear;

        public PanchangDetails()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!appear)
                setData();
        }

        /// <summary>The panchang of the current chart (panchang/getPanchangDetails): at birth, at sunrise, and when each part ends.</summary>
        public void setData()
        {
            var bd = AstroClasses.clsAstroCalc.currentBirthdta;
            if (bd == null || !Gen_Classes.clsGen.NetConnected)
                return;
            // The call waits for the reply on the calling thread. The language setting goes in the
            // query string as its integer enum value, and the body is the serialized birth data.
            string reply = clsApi.PostApijson("panchang/getPanchangDetails?lang=" + (int)clsAppSettings.DefaultLanguage, JsonConvert.SerializeObject(bd), "https://horoscope-api.example/");
            // A first status element of "0" is treated as failure, which leaves the labels
            // untouched and appear false.
            if (clsApi.chkErrstatus(reply)[0] == "0")
                return;
            var values = JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, string>>(reply);
            // A missing key becomes an empty string before translation, so a field absent from the
            // reply does not throw.
            string value(string key) => Gen_Classes.clsLanguage.getLanguageString(values.TryGetValue(key, out var v) ? v : "");
            lblname.Text = bd.Name;
            lblBirthDate.Text = Gen_Classes.clsLanguage.getDateofBirthString(bd.Date, bd.Month, bd.Year, bd.Hour, bd.Minutes, bd.Seconds, true);
            lblBirthPlace.Text = bd.Place + ", " + bd.Country;
            lblLatitude.Text = bd.Lattitude;
            lblLongitude.Text = bd.Longitude;
            lblTimezone.Text = bd.TimeZone;
            // Each key must match the reply's spelling exactly, because a mismatch silently falls
            // back to the empty-string lookup.
            lblVikram.Text = value("Vikram_Samvat");
            lblSaka.Text = value("Saka_Samvat");
            lblMonth.Text = value("Month");
            lblPaksha.Text = value("Paksha");
            lblSunbirth.Text = value("Sun_At_Birth");
            lblMoonbirth.Text = value("Moon_At_Birth");
            lblTithibirth.Text = value("Tithi_At_Birth");
            lblNakbirth.Text = value("Nak_At_Birth");
            lblYogabirth.Text = value("Yoga_At_Birth");
            lblKaranabirth.Text = value("Karan_At_Birth");
            lblSunsunrise.Text = value("Sun_At_Sunrise");
            lblMoonsunrise.Text = value("Moon_At_Sunrise");
            lblTithisunrise.Text = value("Tithi_At_Sunrise");
            lblNaksunrise.Text = value("Nak_At_Sunrise");
            lblYogasunrise.Text = value("Yoga_At_Sunrise");
            lblKaransunrise.Text = value("Karan_At_Sunrise");
            lblTithiending.Text = value("Titi_Endign_Time");
            lblNakending.Text = value("Nak_Ending_Time");
            lblYogaending.Text = value("Yoga_Ending_Time");
            lblKaranending.Text = value("Karan_Ending_Time");
            // Set last, so it records only a completed fill.
            appear = true;
        }


    }
}
