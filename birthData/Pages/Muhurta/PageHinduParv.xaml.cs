/*
 * Lists the Hindu festivals of one calendar year at a place, fetched from the Muhurta/hinduparv
 * service. Each appearance refreshes the place through pgSarvarthSiddhiYog.setPlace and reloads
 * the list. The previous and next buttons move the year by one and reload. The place button opens
 * searchplace with SavingType 3, and setPlace picks up that choice when this page appears again.
 */
using birthData.Models;
using birthData.Gen_Classes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages.Muhurta
{
    /// <summary>The Hindu festivals of a year at a place, with their dates.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageHinduParv : ContentPage
    {
        birthdata bd = new birthdata();
        /// <summary>
        /// Starts at the current year and has no lower or upper bound.
        /// </summary>
        int year = DateTime.Today.Year;

        public PageHinduParv()
        {
            InitializeComponent();
            Title = clsLanguage.getLanguageString("Hindu Parv");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            btnSearchPlace.Text = pgSarvarthSiddhiYog.setPlace(bd);
            // This reloads on every appearance, including the return from the place search, so a
            // new place shows at once.
            setData();
        }

        void setData()
        {
            lblYear.Text = year.ToString();
            gridParv.Children.Clear();
            gridParv.RowDefinitions.Clear();
            // The request is always for 1 January of the year, and the service returns the
            // festivals of that year.
            bd.Date = "1";
            bd.Month = "1";
            bd.Year = year.ToString();
            bd.ayanmasa = clsAppSettings.Ayanamsha;
            string result = clsApi.PostApijson("Muhurta/hinduparv?lang=" + ((int)clsAppSettings.DefaultLanguage).ToString(), JsonConvert.SerializeObject(bd), "https://api.example/");
            // The reply is parsed only when its status is "1". Any other status gives an empty
            // list, which leaves the grid cleared and shows the no-result label.
            var parv = clsApi.chkErrstatus(result)[0] == "1" ? JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(result) : new List<Dictionary<string, string>>();
            foreach (var day in parv)
            {
                // Each festival adds one row, and Count - 1 is the index of the row just added.
                // The translated name goes in column 0 and the date, shown as received, in column
                // 1.
                gridParv.RowDefinitions.Add(new RowDefinition());
                gridParv.Children.Add(new Label { Text = clsLanguage.getLanguageString(day["Name"]), FontSize = 16 }, 0, gridParv.RowDefinitions.Count - 1);
                gridParv.Children.Add(new Label { Text = day["Date"], FontSize = 16, TextColor = Color.Black }, 1, gridParv.RowDefinitions.Count - 1);
            }
            lblNoResult.IsVisible = parv.Count == 0;
        }

        void btnPrevious_Clicked(object sender, EventArgs e)
        {
            year--;
            setData();
        }

        void btnNext_Clicked(object sender, EventArgs e)
        {
            year++;
            setData();
        }

        void btnSearchPlace_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new searchplace { SavingType = 3 });
        }

        void imgHome_Tapped(object sender, EventArgs e) => Navigation.PopToRootAsync();
    }
}
