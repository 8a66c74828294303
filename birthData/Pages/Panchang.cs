/*
 * Fills the labels of a Xamarin.Forms page with panchang values read from a JSON string. SetText
 * parses the text and gives up quietly on malformed JSON. It then copies each top-level property
 * it names into its own label as text.
 */
#pragma warning disable CS1591
#pragma warning disable 1573

namespace birthData.Pages {
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class Panchang : global::Xamarin.Forms.ContentPage {
        
        private void SetText(string res)
        {
            JContainer m;
            try
            {
                // Only a JsonReaderException is caught here, so text that is not well-formed JSON
                // stops the update before any label changes.
                m = (JContainer)JsonConvert.DeserializeObject(res);
            }
            catch (JsonReaderException)
            {
                return;
            }
            // The container is serialized and parsed again as an object, and held as dynamic so
            // SelectToken is resolved at run time.
            dynamic data = JObject.Parse(m.ToString());
            // A missing key gives null from SelectToken, and the string cast keeps it null, which
            // empties that label.
            lblVikramSamvat.Text = (string)data.SelectToken("Vikram_Samvat");
            lblSakaSamwat.Text = (string)data.SelectToken("Saka_Samvat");
            lblMonth.Text = (string)data.SelectToken("Month");
            lblPaksha.Text = (string)data.SelectToken("Paksha");
            lblSunSunrise.Text = (string)data.SelectToken("Sun_At_Sunrise");
            lblMoonSunrise.Text = (string)data.SelectToken("Moon_At_Sunrise");
            lblSunBirth.Text = (string)data.SelectToken("Sun_At_Birth");
            lblMoonBirth.Text = (string)data.SelectToken("Moon_At_Birth");
            lblTithiSunrise.Text = (string)data.SelectToken("Tithi_At_Sunrise");
            // Keys are matched exactly as written, so this spelling must match the property name
            // in the incoming JSON.
            lblTithiEnding.Text = (string)data.SelectToken("Titi_Endign_Time");
            lblTithiBirth.Text = (string)data.SelectToken("Tithi_At_Birth");
            lblNakSunrise.Text = (string)data.SelectToken("Nak_At_Sunrise");
            lblNakEnding.Text = (string)data.SelectToken("Nak_Ending_Time");
            lblNakBirth.Text = (string)data.SelectToken("Nak_At_Birth");
            lblYogaSunrise.Text = (string)data.SelectToken("Yoga_At_Sunrise");
            lblYogaEnding.Text = (string)data.SelectToken("Yoga_Ending_Time");
            lblYogaBirth.Text = (string)data.SelectToken("Yoga_At_Birth");
            lblKaranSunrise.Text = (string)data.SelectToken("Karan_At_Sunrise");
            lblKaranEnding.Text = (string)data.SelectToken("Karan_Ending_Time");
            lblKaranBirth.Text = (string)data.SelectToken("Karan_At_Birth");
            lblBhayat.Text = (string)data.SelectToken("Bhayat");
            lblBhabhog.Text = (string)data.SelectToken("Bhabhoge");

       
        }

    }
}
