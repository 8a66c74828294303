/*
 * Shows Amrit Siddhi and Vish yog periods for a chosen place and date. OnAppearing picks the place
 * in order: a one-time value handed over in application properties, then a JSON place saved in
 * preferences, then the default place. It copies the location into the shared birthdata field.
 * setData fills in the date from the picker, posts the object as JSON to the server on a
 * background thread, and expects a list of two lists. The first list is shown as Amrit Siddhi and
 * the second as Vish yog, each laid out by showResultInGrid. Because setData relies on the
 * location fields set in OnAppearing, the page must have appeared while online before results can
 * be generated.
 */
using birthData.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using birthData.Gen_Classes;

namespace birthData.Pages.Muhurta
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgAmratSiddhiYog : ContentPage
    {
        /// <summary>
        /// Shared request object: OnAppearing writes the location into it and setData adds the
        /// date, time and ayanamsha before sending it.
        /// </summary>
        birthdata bd = new birthdata();
        bool appear;
        public pgAmratSiddhiYog()
        {
            InitializeComponent();
            Title = clsLanguage.getLanguageString("Amrit Siddhi");
        }

        protected override void OnAppearing()
        {
            // Captions are set on every appearance, so a language change made elsewhere takes
            // effect when the user returns to this page.
            btnGenerate.Text = clsLanguage.getLanguageString("Show Yog");
            lblNoResult.Text = clsLanguage.getLanguageString("No Result Found");
            lblVishYog.Text = clsLanguage.getLanguageString("Vish Yog");
            lblAmritSiddhi.Text = clsLanguage.getLanguageString("Amrit Siddhi");
            btnPrevious.Text = clsLanguage.getLanguageString("Previous");
            btnNext.Text = clsLanguage.getLanguageString("Next");
            // When offline, the method returns early, so the place fields and the place button
            // text are not updated on this appearance.
            if (!clsGen.NetConnected)
            {
                DisplayAlert(clsGen.appname, "Internet Required", "Ok");
                return;
            }
            base.OnAppearing();
            placeList place;
            if (Application.Current.Properties.ContainsKey("HoraPlace"))
            {
                // The HoraPlace entry is removed once read, so on later appearances the page falls
                // back to the saved preference or the default place.
                place = (placeList)Application.Current.Properties["HoraPlace"];
                Application.Current.Properties.Remove("HoraPlace");
            }
            else if (Preferences.ContainsKey("TransitPlace"))
            {
                place = JsonConvert.DeserializeObject<placeList>(Preferences.Get("TransitPlace", ""));
            }
            else
            {
                place = clsGen.GetDefaultPlace();
            }
            // Each coordinate is combined with its matching sign field before it is stored in the
            // request.
            bd.Lattitude = place.latitude + place.latsign;
            bd.Longitude = place.longitude + place.longsign;
            bd.Place = place.placename;
            bd.Country = place.country;
            bd.TimeZone = place.Timezone;
            bd.City = place.cityname;
            bd.WartimeSign = place.wtSign;
            bd.WarTimeHour = place.wtHour;
            bd.WarTimeMin = place.wtMinute;
            btnSearchPlace.Text = bd.Place + "," + bd.City + "," + bd.Country;
            appear = true;
        }
        public async void setData()
        {
            // Clearing the rows is required because showResultInGrid appends after the current row
            // count, so repeated searches would otherwise stack below old results.
            gridVish.Children.Clear();
            gridVish.RowDefinitions.Clear();
            gridAmrit.Children.Clear();
            gridAmrit.RowDefinitions.Clear();
            // Only the picked date is sent; the time is then set to midnight.
            bd.Date = datePick.Date.Day.ToString();
            bd.Month = datePick.Date.Month.ToString();
            bd.Year = datePick.Date.Year.ToString();
            bd.Hour = "0";
            bd.Minutes = "0";
            bd.Seconds = "0";
            // These overwrite the war-time values copied from the place in OnAppearing, so the
            // request always carries a zero offset.
            bd.WartimeSign = "+";
            bd.WarTimeHour = "0";
            bd.WarTimeMin = "0";
            bd.ayanmasa = clsAppSettings.Ayanamsha;
            var amritsidhi = new List<List<Dictionary<string, DateTime>>>();
            try
            {
                DependencyService.Get<Interfaces.ILoadingPageService>().ShowLoadingPage();
                await Task.Run(() =>
                {
                    var jsoncontent = JsonConvert.SerializeObject(bd);
                    // The current language is sent as the integer value of the enum in the query
                    // string.
                    string result = clsApi.PostApijson("Muhurta/amratsiddhi" + "?lang=" + ((int)clsAppSettings.DefaultLanguage).ToString(), jsoncontent, "https://api.example/");
                    // The result is deserialized only when the status check's first element is
                    // "1". Otherwise amritsidhi stays an empty list.
                    if (clsApi.chkErrstatus(result)[0] == "1")
                    {
                        amritsidhi = JsonConvert.DeserializeObject<List<List<Dictionary<string, DateTime>>>>(result);
                    }
                });
            }
            catch 
            {
            }
            finally
            {
                // If the call threw or returned an error, the list is empty and both sections
                // resolve to empty lists. The finally block then shows the no-result label and
                // still hides the loading page.
                var amrit = amritsidhi.Count > 0 ? amritsidhi.ElementAt(0) : new List<Dictionary<string, DateTime>>();
                if (amrit.Count > 0)
                {
                    showResultInGrid(amrit, gridAmrit);
                    lblNoResult.IsVisible = false;
                    spAmritYog.IsVisible = true;
                    spVishYog.IsVisible = false;
                }
              
                var vish = amritsidhi.Count > 1 ? amritsidhi.ElementAt(1) : new List<Dictionary<string, DateTime>>();
                // This check runs after the Amrit one, so when both lists have entries, both
                // sections are shown.
                if (vish.Count>0)
                {
                    showResultInGrid(vish, gridVish);
                    lblNoResult.IsVisible = false;
                    spVishYog.IsVisible = true;
                }
                if(vish.Count<=0 && amrit.Count <= 0)
                {
                    lblNoResult.IsVisible = true;
                    spVishYog.IsVisible = false;
                    spAmritYog.IsVisible = false;
                }
                spMain.IsEnabled = true;
                DependencyService.Get<Interfaces.ILoadingPageService>().HideLoadingPage();
            }
        }
        /// <summary>
        /// Builds a two-column layout. Each dictionary gets a header row, spanning both columns,
        /// with the date and weekday of its first value. Then each entry gets its own row, with the
        /// key in column 0 and the formatted time in column 1. Entries are read in the dictionary's
        /// enumeration order.
        /// </summary>
        internal static void showResultInGrid(List<Dictionary<string, DateTime>> result,Grid grid)
        {
            for (int i = 0; i < result.Count; i++)
            {
                var currentList = result[i];
                Label lblDate = new Label();
                lblDate.FontSize = 18;
                lblDate.TextColor= clsGen.headingColor;
                lblDate.HorizontalOptions = LayoutOptions.Center;
                lblDate.Text = clsLanguage.getDateofBirthString(result[i].ElementAt(0).Value, true)+" "+ clsLanguage.getDayOfWeekNameString(result[i].ElementAt(0).Value);
                grid.RowDefinitions.Add(new RowDefinition());
                Grid.SetRow(lblDate, grid.RowDefinitions.Count - 1);
                Grid.SetColumnSpan(lblDate, 2);
                grid.Children.Add(lblDate);
                for (int j = 0; j < currentList.Count; j++)
                {
                    Label lblKey = new Label();
                    lblKey.FontSize = 16;
                    lblKey.HeightRequest = 25;
                    var value = currentList.ElementAt(j).Value;
                    lblKey.Text = currentList.ElementAt(j).Key+":";

                    Label lblValue = new Label();
                    lblValue.FontSize = 18;
                    lblValue.HeightRequest = 25;
                    lblValue.HorizontalOptions = LayoutOptions.FillAndExpand;
                    lblValue.VerticalTextAlignment = TextAlignment.Center;
                    lblValue.TextColor = Color.Black;
                    // Values are shown as a 12-hour time with AM/PM by default.
                    lblValue.Text = value.ToString("hh:mm:ss tt");
                    // Only the second entry gets a month and day prefix, and only when its date
                    // differs from the first entry's. For example, a start at 11:10 PM on the 5th
                    // and an end at 2:40 AM on the 6th would show the end as the month name
                    // followed by "06  02:40:00 AM".
                    if (j == 1)
                    {
                        if (value.Date != currentList.ElementAt(j - 1).Value.Date)
                        {
                            lblValue.Text = clsLanguage.getMonthNameString(value) + ", " + value.ToString("dd  hh:mm:ss tt");
                        }
                        else
                        {
                            lblValue.Text = value.ToString("hh:mm:ss tt");
                        }
                    }
                    grid.RowDefinitions.Add(new RowDefinition());
                    Grid.SetRow(lblKey, grid.RowDefinitions.Count - 1);
                    Grid.SetColumn(lblKey, 0);
                    grid.Children.Add(lblKey);
                    Grid.SetRow(lblValue, grid.RowDefinitions.Count - 1);
                    Grid.SetColumn(lblValue, 1);
                    grid.Children.Add(lblValue);
                }
            }
        }

        private void datePick_DateSelected(object sender, DateChangedEventArgs e)
        {
        }

        private void btnPrevious_Clicked(object sender, EventArgs e)
        {
            // Changing the month reloads the yogas of the new month.
            datePick.Date = datePick.Date.AddMonths(-1);
            setData();
        }

        private void btnNext_Clicked(object sender, EventArgs e)
        {
            // Moves the picker forward one month and reloads, like the Previous button.
            datePick.Date = datePick.Date.AddMonths(1);
            setData();
        }

        private void btnSearchPlace_Clicked(object sender, EventArgs e)
        {
            // After the search page is popped, OnAppearing runs again and reloads the place from
            // the stored keys.
            searchplace sp = new searchplace();
            sp.SavingType = 3;
            Navigation.PushAsync(sp);
        }

        private void imgHome_Tapped(object sender, EventArgs e)
        {
            // Leaves this page and returns to the start of the navigation stack.
            Navigation.PopToRootAsync();
        }

        private void btnGenerate_Clicked(object sender, EventArgs e)
        {
            setData();
        }
    }
}
