/*
 * Shows which rising sign holds over which part of a chosen day at a chosen place, as grid rows of
 * sign name and start–end text from the panchang/getDailyLagna service. The place starts as the
 * default place. Tapping the place button opens searchplace with SavingType 4, which leaves the
 * picked placeList under Application.Current.Properties "OtherPlace", and OnAppearing takes it up
 * on return. Show posts that place and the date at midnight, then rebuilds the grid from the
 * reply.
 */
using birthData.AstroClasses;
using birthData.Gen_Classes;
using birthData.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    /// <summary>The lagna (rising sign) through a day at a place (panchang/getDailyLagna): each sign with when it rises and sets.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgDailyLagnaRashi : ContentPage
    {
        /// <summary>
        /// The place every request uses; it lasts across trips to searchplace, so leaving the
        /// search without a pick keeps the earlier place.
        /// </summary>
        placeList place = clsGen.GetDefaultPlace();

        public pgDailyLagnaRashi()
        {
            InitializeComponent();
            dpkrDate.Date = DateTime.Today;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (clsGen.CheckPropertiesContains("OtherPlace"))
            {
                place = (placeList)Application.Current.Properties["OtherPlace"];
                // The key is removed once read, so the same pick is not applied again on a later
                // appearance.
                Application.Current.Properties.Remove("OtherPlace");
            }
            btnPlace.Text = place.placename + ", " + place.country;
        }

        async void btnPlace_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new searchplace { SavingType = 4 });
        }

        async void btnShow_Clicked(object sender, EventArgs e)
        {
            var day = dpkrDate.Date;
            // The time is fixed at 00:00:00 of the chosen day; latitude and longitude are sent as
            // the number text with its hemisphere sign appended.
            var bd = new birthdata
            {
                Date = day.Day.ToString(), Month = day.Month.ToString(), Year = day.Year.ToString(), Hour = "0", Minutes = "0", Seconds = "0",
                Lattitude = place.latitude + place.latsign, Longitude = place.longitude + place.longsign, TimeZone = place.Timezone, ayanmasa = clsAppSettings.Ayanamsha,
            };
            string reply = clsApi.PostApijson("panchang/getDailyLagna", JsonConvert.SerializeObject(bd), "https://horoscope-api.example/");
            // The reply must pass the error-status check and start with a JSON array; anything
            // else, an error body included, ends with the "Internet Required" alert and leaves the
            // old rows in place.
            if (clsApi.chkErrstatus(reply)[0] != "1" || !reply.StartsWith("["))
            {
                await DisplayAlert(clsGen.appname, "Internet Required", "Ok");
                return;
            }
            string[] rashis = clsAstroCalc.getRashiNames();
            gridLagna.Children.Clear();
            int row = 0;
            foreach (var lagna in JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(reply))
            {
                // The "Rashi" value is an index into getRashiNames, and that name is then
                // translated to the current language; column 0 holds the sign, column 1 its span.
                gridLagna.Children.Add(new Label { Text = clsLanguage.getLanguageString(rashis[Convert.ToInt32(lagna["Rashi"])]) }, 0, row);
                gridLagna.Children.Add(new Label { Text = lagna["Start"] + " - " + lagna["End"] }, 1, row);
                row++;
            }
        }
    }
}
