/*
 * Lets the user pick a country and filter its places by name, then hands the tapped place back
 * through Application.Current.Properties and pops itself. One country's places at a time are kept
 * in Preferences "PlaceList"; changing country reuses them only if they hold an entry of that
 * country, else downloads that country's list and overwrites the stored one. SavingType and Gender
 * must be set before the user taps, since the tap reads them.
 */
using birthData.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    /// <summary>
    /// Finds a place of a country in the atlas (atlas/getall, the last country's list kept in Preferences
    /// "PlaceList") and hands the chosen placeList back under the key its caller reads: SavingType 0
    /// "selectedPlace", 1 "CurrentTransitPlace", 3 "HoraPlace", 4 "OtherPlace"; or, when Gender is set,
    /// 0 "spMale" and 1 "spFemale".
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class searchplace : ContentPage
    {
        /// <summary>
        /// Maps SavingType to the Properties key the calling page reads; a Gender of 0 or above
        /// takes the place of this choice.
        /// </summary>
        static readonly Dictionary<int, string> keys = new Dictionary<int, string> { { 0, "selectedPlace" }, { 1, "CurrentTransitPlace" }, { 3, "HoraPlace" }, { 4, "OtherPlace" } };
        List<placeList> places = new List<placeList>();
        bool appear;

        public searchplace()
        {
            InitializeComponent();
        }

        public int SavingType { get; set; }
        public int Gender { get; set; } = -1;

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The country list is filled only once, so coming back to this page does not add the
            // countries a second time.
            if (appear)
                return;
            appear = true;
            List<string> countries = await clsApi.getCountryList();
            // With no countries returned, India is the only choice; otherwise India is preselected
            // when present, else the first. Setting SelectedItem raises SelectedIndexChanged,
            // which loads the places.
            if (countries.Count == 0)
                countries.Add("India");
            foreach (var country in countries)
                pkrCountry.Items.Add(country);
            pkrCountry.SelectedItem = countries.Contains("India") ? "India" : countries[0];
        }

        void pkrCountry_SelectedIndexChanged(object sender, EventArgs e)
        {
            string country = (string)pkrCountry.SelectedItem;
            string kept = Preferences.Get("PlaceList", "");
            places = string.IsNullOrEmpty(kept) || !kept.StartsWith("[") ? new List<placeList>() : JsonConvert.DeserializeObject<List<placeList>>(kept);
            // The stored list counts as a hit when any place in it has this country; a stored
            // India list serves India, but a switch to another country fetches and replaces it.
            if (!places.Any(p => p.country == country))
            {
                activity.IsRunning = true;
                kept = clsApi.PostApi("atlas/getall", "country=" + country);
                activity.IsRunning = false;
                places = kept.StartsWith("[") ? JsonConvert.DeserializeObject<List<placeList>>(kept) : new List<placeList>();
                // The reply is stored even when it is not an array; the next read then treats it
                // as empty because of the StartsWith check.
                Preferences.Set("PlaceList", kept);
            }
            showPlaces();
        }

        void searchPlace_TextChanged(object sender, TextChangedEventArgs e) => showPlaces();

        void showPlaces()
        {
            string text = searchPlace.Text ?? "";
            // A case-insensitive substring match on the place name; an empty search shows every
            // place of the country.
            lstPlaces.ItemsSource = places.Where(p => p.placename.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
        }

        async void lstPlaces_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var place = (placeList)e.Item;
            string key = Gender >= 0 ? (Gender == 0 ? "spMale" : "spFemale") : keys[SavingType];
            Application.Current.Properties[key] = place;
            await Navigation.PopAsync();
        }
    }
}
