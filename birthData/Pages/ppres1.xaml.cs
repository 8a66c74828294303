/*
 * Loads birth details saved as JSON in the application properties the first time the page appears,
 * and posts a reduced copy with an API key to the "horo/getPP" endpoint. The raw response is
 * stored back in the properties. It is then parsed as a JSON array, and each element adds four
 * text labels to one row of the page's grid. While the request runs, an activity indicator is
 * shown.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using birthData.Models;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ppres1 : ContentPage
    {
        /// <summary>
        /// Set to true only after a response array has been laid out, so each later appearance
        /// repeats the request until one succeeds.
        /// </summary>
        bool appearing = false;
        /// <summary>
        /// Stays a default instance until the "bd" property is deserialized into it.
        /// </summary>
        birthdata bd = new birthdata();
        public ppres1()
        {
            InitializeComponent();
        }
        private async void ContentPage_Appearing(object sender, EventArgs e)
        {
            if (appearing == false)
            {
                activity.IsRunning = true;
                activity.IsVisible = true;
                activity.IsEnabled = true;
                await Task.Delay(200);
                if (App.Current.Properties.ContainsKey("bd"))
                {
                    bd = JsonConvert.DeserializeObject<birthdata>(App.Current.Properties["bd"].ToString());
                    var bdshort = JsonConvert.SerializeObject(setbdShortVal());
                    var jsonString = clsApi.PostApijson("horo/getPP", bdshort);
                    // The raw response is stored before parsing, so it is kept even when it is not
                    // a valid array.
                    App.Current.Properties["ppResult"] = jsonString;
                    JArray objJson = null;
                    // After a failed parse, objJson stays null and err becomes 1.
                    int err = 0;
                    try
                    {
                        objJson = JArray.Parse(jsonString);
                    }
                    catch (JsonReaderException)
                    {
                        err = 1;
                    }
                    if(err == 1)
                    {
                        // Only a response of exactly "{" shows the alert and leaves the page;
                        // other unparseable text falls through to the null check below.
                        if(jsonString.Equals("{"))
                        {
                            await DisplayAlert("Error", "Required Field Empty", "Ok");
                            await App.Current.MainPage.Navigation.PopAsync();
                            return;
                        }
                    }
                    if (objJson == null)
                    {
                        activity.IsRunning = false;
                        return;
                    }
                    // Element i goes to grid row i + 1, so element 0 fills row 1; columns 1 to 4
                    // hold Rashi, Degree, SignLord and Nakshatra.
                    for (int i = 0; i < objJson.Count; i++)
                    {
                        dynamic resObj = JObject.Parse(objJson[i].ToString());
                        if (resObj == null)
                        {
                            return;
                        }
                        setLabel((string)resObj.SelectToken("Rashi"), i + 1, 1);
                        setLabel((string)resObj.SelectToken("Degree"), i + 1, 2);
                        setLabel((string)resObj.SelectToken("SignLord"), i + 1, 3);
                        setLabel((string)resObj.SelectToken("Nakshatra"), i + 1, 4);
                    }
                    appearing = true;
                }
                activity.IsRunning = false;
            }
        }
        /// <summary>
        /// Copies the date, time, zone and coordinates from bd, then adds the key from clsSetting.
        /// </summary>
        private bdshort setbdShortVal()
        {
            bdshort b = new bdshort
            {
                Date = bd.Date,
                Month = bd.Month,
                Year = bd.Year,
                Hour = bd.Hour,
                Minutes = bd.Minutes,
                Seconds = bd.Seconds,
                TimeZone = bd.TimeZone,
                Lattitude = bd.Lattitude,
                Longitude = bd.Longitude,
                MyAPIKey = clsSetting.MyAPIKey
            };
            return b;
        }
        /// <summary>
        /// Each call adds a new label and none are removed, so a repeated call for the same cell
        /// stacks another label there.
        /// </summary>
        private void setLabel(string str, int row, int col)
        {
            Label objLabel = new Label();
            objLabel.Text = str;
            Grid.SetRow(objLabel, row);
            Grid.SetColumn(objLabel, col);
            grid.Children.Add(objLabel);
        }
    }
}
