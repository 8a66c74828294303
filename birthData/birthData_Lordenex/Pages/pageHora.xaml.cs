/*
 * Shows the day and night horas of a chosen date at a chosen place, fetched from a remote service
 * and laid out in gridHora. The place starts as the app's default. On each appearance, a place
 * left under the key HoraPlace in Application.Current.Properties replaces it, and the key is
 * removed so that place is taken only once. btnShow_Clicked sends the picked date at noon with
 * that place and lists 24 rows, each with a start time and a planet.
 */
using birthData;
using birthData.AstroClasses;
using birthData.Gen_Classes;
using birthData.Models;
using birthData.Pages;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData_Lordenex.Pages
{
    /// <summary>The day and night horas of a date at a place (panchang/hora): each hora's planet and start time.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pageHora : ContentPage
    {
        placeList place = clsGen.GetDefaultPlace();

        public pageHora()
        {
            InitializeComponent();
            dpkrDate.Date = DateTime.Today;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (clsGen.CheckPropertiesContains("HoraPlace"))
            {
                place = (placeList)Application.Current.Properties["HoraPlace"];
                Application.Current.Properties.Remove("HoraPlace");
            }
            btnPlace.Text = place.placename + ", " + place.country;
        }

        async void btnPlace_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new searchplace { SavingType = 3 });
        }

        async void btnShow_Clicked(object sender, EventArgs e)
        {
            var day = dpkrDate.Date;
            var bd = new birthdata
            {
                Date = day.Day.ToString(), Month = day.Month.ToString(), Year = day.Year.ToString(), Hour = "12", Minutes = "0", Seconds = "0",
                Place = place.placename, Country = place.country, Lattitude = place.latitude + place.latsign, Longitude = place.longitude + place.longsign,
                TimeZone = place.Timezone, ayanmasa = clsAppSettings.Ayanamsha,
            };
            string reply = clsApi.PostApijson("panchang/hora?lang=" + (int)clsAppSettings.DefaultLanguage, JsonConvert.SerializeObject(bd), "https://horoscope-api.example/");
            // A status whose first element is not "1" and a reply that is not a JSON array both
            // give the same alert and leave the grid as it was.
            if (clsApi.chkErrstatus(reply)[0] != "1" || !reply.StartsWith("["))
            {
                await DisplayAlert(clsGen.appname, "Internet Required", "Ok");
                return;
            }
            // Rows 1 to 24 are read, with the planet index in column 0 and the start time in
            // column 1, so the reply needs at least 25 rows and row 0 is never shown.
            var hora = JsonConvert.DeserializeObject<string[,]>(reply);
            string[] names = clsAstroCalc.getPlanetNames();
            gridHora.Children.Clear();
            gridHora.Children.Add(new Label { Text = clsLanguage.getLanguageString("Day"), FontAttributes = FontAttributes.Bold }, 0, 0);
            gridHora.Children.Add(new Label { Text = clsLanguage.getLanguageString("Night"), FontAttributes = FontAttributes.Bold }, 2, 0);
            for (int i = 1; i <= 24; i++)
            {
                // Horas 1-12 fill columns 0-1 and horas 13-24 fill columns 2-3: i = 13 gives
                // column 2 and row (12 % 12) + 1 = 1, and i = 24 gives row 12.
                int column = i <= 12 ? 0 : 2, row = (i - 1) % 12 + 1;
                gridHora.Children.Add(new Label { Text = hora[i, 1] }, column, row);
                gridHora.Children.Add(new Label { Text = clsLanguage.getLanguageString(names[Convert.ToInt32(hora[i, 0])]), TextColor = clsGen.getPlanetColor(hora[i, 0]) }, column + 1, row);
            }
        }
    }
}
