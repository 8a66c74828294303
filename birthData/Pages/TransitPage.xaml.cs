/*
 * Shows where the planets are now on a chart drawn in the chosen style. The page builds a
 * birthdata for the current moment, posts it to Horo/getbasicval and takes the rows of
 * lagnachartdetailed from the reply. When a birth chart exists, its first row replaces the first
 * row of the reply, so the houses count from the birth lagna. The appear flag draws the chart once
 * per page instance, and a failed fetch leaves it false so the next appearance tries again.
 */
using birthData.AstroClasses;
using birthData.ContentViews;
using birthData.Gen_Classes;
using birthData.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    /// <summary>
    /// Transit on lagna: where the planets are now (at the transit place, else the birth place), placed on
    /// the birth chart's lagna; with no birth chart, on the lagna of the moment.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransitPage : ContentPage
    {
        bool appear;

        public TransitPage()
        {
            InitializeComponent();
        }

        /// <summary>Opened from its home tile rather than from a chart page.</summary>
        public bool blnopenDirect { get; set; }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (appear)
                return;
            // This may be null when no chart is loaded, and the ?. operators below handle that
            // case.
            var birth = clsAstroCalc.currentBirthdta;
            var place = clsGen.GetDefaultPlace();
            DateTime now = DateTime.Now;
            // Each coordinate falls back in turn from the transit value to the birth value to the
            // default place. ?? only replaces null, so a non-null value is used as it is.
            var transit = new birthdata
            {
                Name = "Transit", Date = now.Day.ToString(), Month = now.Month.ToString(), Year = now.Year.ToString(),
                Hour = now.Hour.ToString(), Minutes = now.Minute.ToString(), Seconds = now.Second.ToString(),
                Lattitude = birth?.TransitLattitude ?? birth?.Lattitude ?? place.latitude + place.latsign,
                Longitude = birth?.TransitLongitude ?? birth?.Longitude ?? place.longitude + place.longsign,
                TimeZone = birth?.TransitTimeZone ?? birth?.TimeZone ?? place.Timezone,
                WarTimeHour = "0", WarTimeMin = "0", WartimeSign = "+", ayanmasa = clsAppSettings.Ayanamsha, truerahuketu = clsAppSettings.rahuketu,
            };
            activity.IsRunning = true;
            string reply = clsApi.PostApijson("Horo/getbasicval", JsonConvert.SerializeObject(transit), clsApi.rootUrl_KPS);
            activity.IsRunning = false;
            if (clsApi.chkErrstatus(reply)[0] != "1" || !reply.StartsWith("{"))
            {
                await DisplayAlert(clsGen.appname, "Internet Required", "Ok");
                return;
            }
            // The value of "lagnachartdetailed" is itself a JSON string holding a list, so the
            // reply is parsed twice.
            var rows = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(JsonConvert.DeserializeObject<Dictionary<string, string>>(reply)["lagnachartdetailed"]);
            // The lagna is the birth chart's: its row replaces the moment's ascendant.
            if (clsAstroCalc.lagnachart != null)
                rows[0] = clsAstroCalc.lagnachart[0];
            // The Rashi of the first row plus one, e.g. "4" gives 5. Only NorthChart1 takes this
            // value.
            int lagna = Convert.ToInt32(rows[0]["Rashi"]) + 1;
            lblWhen.Text = clsLanguage.getDateofBirthString(now, true);
            // The page's Title is used as the heading when it is set.
            string heading = clsLanguage.getLanguageString(Title ?? "Transit on Lagna");
            // South and Bangla build from the rows and the heading alone. Any other style,
            // including North, uses NorthChart1.
            View chart = clsAppSettings.ChartStyle == chartstyle.South ? new SouthChart(rows, heading, Tooltype.TransitOnLagna)
                : clsAppSettings.ChartStyle == chartstyle.Bangla ? (View)new BanglaChart(rows, heading, Tooltype.TransitOnLagna)
                : new NorthChart1(rows, lagna, heading, true, 0, 0, Tooltype.TransitOnLagna);
            stkChart.Children.Add(chart);
            appear = true;
        }
    }
}
