/*
 * Lists the days of the month chosen in datePick that have Sarvartha Siddhi yoga at a place,
 * fetched from the Muhurta/sarvarthsiddhi service and drawn by pgAmratSiddhiYog.showResultInGrid.
 * Appearing only refreshes the place, and the data loads on Generate or on the previous and next
 * buttons. setPlace is internal static and is shared with PageHinduParv, which calls it the same
 * way.
 */
using birthData.Models;
using birthData.Gen_Classes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages.Muhurta
{
    /// <summary>The days of a month with Sarvartha Siddhi yoga at a place, with its start and end, as pgAmratSiddhiYog shows Amrit Siddhi.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgSarvarthSiddhiYog : ContentPage
    {
        birthdata bd = new birthdata();

        public pgSarvarthSiddhiYog()
        {
            InitializeComponent();
            Title = clsLanguage.getLanguageString("Sarvarth Siddhi");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            btnSearchPlace.Text = setPlace(bd);
        }

        /// <summary>
        /// Puts the place searched last (searchplace type 3), else the transit place, else the default,
        /// into bd; returns its text for the place button.
        /// </summary>
        internal static string setPlace(birthdata bd)
        {
            placeList place;
            // "HoraPlace" is removed once it has been read, so a searched place is used only on
            // the first appearance after the search. Later appearances fall back to the saved
            // transit place, or else to the default place.
            if (Application.Current.Properties.ContainsKey("HoraPlace"))
            {
                // The value must be a placeList, or the cast throws.
                place = (placeList)Application.Current.Properties["HoraPlace"];
                Application.Current.Properties.Remove("HoraPlace");
            }
            else if (Preferences.ContainsKey("TransitPlace"))
                place = JsonConvert.DeserializeObject<placeList>(Preferences.Get("TransitPlace", ""));
            else
                place = clsGen.GetDefaultPlace();
            // The number text and its sign text are joined into one string, and the same is done
            // for the longitude.
            bd.Lattitude = place.latitude + place.latsign;
            bd.Longitude = place.longitude + place.longsign;
            bd.Place = place.placename;
            bd.City = place.cityname;
            bd.Country = place.country;
            bd.TimeZone = place.Timezone;
            // The parts are joined with bare commas, e.g. place "A", city "B" and country "C" give
            // "A,B,C".
            return bd.Place + "," + bd.City + "," + bd.Country;
        }

        void setData()
        {
            gridYog.Children.Clear();
            gridYog.RowDefinitions.Clear();
            // Only the month and year of the picker are sent, and the day is fixed to 1, so any
            // day picked in a month gives the same result.
            bd.Date = "1";
            bd.Month = datePick.Date.Month.ToString();
            bd.Year = datePick.Date.Year.ToString();
            bd.ayanmasa = clsAppSettings.Ayanamsha;
            string result = clsApi.PostApijson("Muhurta/sarvarthsiddhi?lang=" + ((int)clsAppSettings.DefaultLanguage).ToString(), JsonConvert.SerializeObject(bd), "https://api.example/");
            // The values are parsed as DateTime, the start and end of each yoga. Any status other
            // than "1" gives an empty list and the no-result label.
            var days = clsApi.chkErrstatus(result)[0] == "1" ? JsonConvert.DeserializeObject<List<Dictionary<string, DateTime>>>(result) : new List<Dictionary<string, DateTime>>();
            pgAmratSiddhiYog.showResultInGrid(days, gridYog);
            lblNoResult.IsVisible = days.Count == 0;
        }

        void btnPrevious_Clicked(object sender, EventArgs e)
        {
            // AddMonths moves one month back and clamps the day where needed, e.g. 31 March
            // becomes 28 or 29 February. setData uses only the month and year.
            datePick.Date = datePick.Date.AddMonths(-1);
            setData();
        }

        void btnNext_Clicked(object sender, EventArgs e)
        {
            datePick.Date = datePick.Date.AddMonths(1);
            setData();
        }

        void btnSearchPlace_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new searchplace { SavingType = 3 });
        }

        void btnGenerate_Clicked(object sender, EventArgs e) => setData();

        void imgHome_Tapped(object sender, EventArgs e) => Navigation.PopToRootAsync();
    }
}
