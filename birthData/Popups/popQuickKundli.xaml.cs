/*
 * Shows a quick chart view of the current birth record: a lagna chart and a moon chart drawn in
 * the style set in app settings, plus a planet position table, all built from static data held on
 * clsAstroCalc. Plus and minus buttons shift one part of the birth date or time and post the
 * changed record to a remote service. The returned chart data is written back into clsAstroCalc's
 * static fields, and the views are rebuilt. Dragging the frame far enough down closes the popup,
 * and a background tap raises closePopup.
 */
using birthData.AstroClasses;
using birthData.ContentViews;
using birthData.Gen_Classes;
using birthData.Interfaces;
using birthData.Models;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Popups {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class popQuickKundli : Rg.Plugins.Popup.Pages.PopupPage {
        /// <summary>
        /// Last downward offset recorded while a drag is running; read when the drag completes to
        /// decide whether to close.
        /// </summary>
        public double Verticaltransition { get; private set; }

        private List<Dictionary<string, string>> lstchart;
        private List<Dictionary<string, string>> ppos;
        public EventHandler closePopup;
        string lagnaheading = "";
        string Moonheading = "";
        string Planetheading = "";
        private birthData.ContentViews.NorthChart1 chart;
        private birthData.ContentViews.PlanetPositions pp;
        private birthData.AstroClasses.clsAstroCalc astro = new birthData.AstroClasses.clsAstroCalc();
        birthdata bd;
        public popQuickKundli() {
            InitializeComponent();
            bd = clsAstroCalc.currentBirthdta;
            lstchart = clsAstroCalc.lagnachart;
            // getpp turns the raw planet position array into the row dictionaries that
            // PlanetPositions displays.
            ppos = astro.getpp(clsAstroCalc.pp, true);
            lagnaheading = clsLanguage.getLanguageString("Lagna Chart");
            Moonheading = clsLanguage.getLanguageString("Moon Chart");
            Planetheading = clsLanguage.getLanguageString("Planet Positions");
            // addControls reads bd, lstchart and ppos, so all three must be set before it runs.
            addControls();
        }
        private void addControls() {
            lblname.Text = bd.Name + " " + bd.Date + "/" + bd.Month + "/" + bd.Year + " " + bd.Hour + ":" + bd.Minutes + ":" + bd.Seconds + " Hrs";
            lblplace.Text = bd.Place + " " + bd.Country + " " + bd.Lattitude + "  " + bd.Longitude + "  " + bd.TimeZone;
            // The grids are cleared first so that a rebuild after a step replaces the old charts
            // instead of stacking new ones on top.
            gridLagnaChart.Children.Clear();
            gridMoonChart.Children.Clear();
            if (clsAppSettings.ChartStyle == chartstyle.North) {
                // The start rashi is the first row's Rashi plus one, so a Rashi of "3" gives 4.
                chart = new NorthChart1(lstchart, Convert.ToInt32(lstchart[0]["Rashi"]) + 1, lagnaheading, false, 0, 0, Models.Tooltype.LagnaChartDetailed, false, false);
                // The moon chart starts from the rashi of the first row whose Planets value is
                // exactly "2", plus one.
                int namshamoonrashi = Convert.ToInt32(lstchart.FirstOrDefault(x => x["Planets"] == "2")["Rashi"]) + 1;
                gridLagnaChart.Children.Add(chart);
                gridMoonChart.Children.Add(new NorthChart1(lstchart, namshamoonrashi, Moonheading, false, 0, 0, Models.Tooltype.lagnachart, false, false));
            }
            else if (clsAppSettings.ChartStyle == chartstyle.South) {
                // South and Bangla charts take the whole list and tell the moon view apart by
                // Tooltype rather than by a start rashi.
                gridLagnaChart.Children.Add(new SouthChart(lstchart, lagnaheading, Models.Tooltype.lagnachart, false));
                gridMoonChart.Children.Add(new SouthChart(lstchart, Moonheading, Models.Tooltype.moonchart, false));
            }
            else if (clsAppSettings.ChartStyle == chartstyle.Bangla) {
                gridLagnaChart.Children.Add(new BanglaChart(lstchart, lagnaheading, Models.Tooltype.lagnachart));
                gridMoonChart.Children.Add(new BanglaChart(lstchart, Moonheading, Models.Tooltype.moonchart));
            }

            pp = new birthData.ContentViews.PlanetPositions(ppos, Planetheading, true);
            gridPlanetPos.Children.Clear();
            gridPlanetPos.Children.Add(pp);
        }

        private void btnAddSub_Clicked(object sender, EventArgs e) {
            var control = (Button)sender;
            // Any button text other than "-" steps forward; the button's ClassId picks which date
            // or time part changes.
            int addsub = control.Text == "-" ? -1 : 1;
            ChangeValues(control.ClassId, addsub);
        }

        private void PopupPage_BackgroundClicked(object sender, EventArgs e) {
            // This only raises closePopup; whoever subscribes decides what happens.
            closePopup?.Invoke(sender, e);
        }
        private async void ChangeValues(string steppertype, int value) {
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            // The short delay lets the loading page appear before the API call below runs on the
            // same thread.
            await Task.Delay(50);
            DateTime dt = new DateTime(Convert.ToInt16(bd.Year), Convert.ToInt16(bd.Month), Convert.ToInt16(bd.Date), Convert.ToInt16(bd.Hour), Convert.ToInt16(bd.Minutes), Convert.ToInt16(bd.Seconds));
            // ClassId "1" to "5" maps to day, month, year, hour and minute; any other value steps
            // seconds. DateTime arithmetic carries over, so 23:59:59 plus one second becomes
            // 00:00:00 on the next day.
            switch (steppertype) {
                case "1":
                    dt = dt.AddDays(value);
                    break;
                case "2":
                    dt = dt.AddMonths(value);
                    break;
                case "3":
                    dt = dt.AddYears(value);
                    break;
                case "4":
                    dt = dt.AddHours(value);
                    break;
                case "5":
                    dt = dt.AddMinutes(value);
                    break;
                default:
                    dt = dt.AddSeconds(value);
                    break;
            }
            // Parts are written back as plain numbers without zero padding, so minute 5 is stored
            // as "5".
            bd.Date = dt.Day.ToString();
            bd.Month = dt.Month.ToString();
            bd.Year = dt.Year.ToString();
            bd.Hour = dt.Hour.ToString();
            bd.Minutes = dt.Minute.ToString();
            bd.Seconds = dt.Second.ToString();
            // The response is a JSON object whose values are themselves JSON strings, and each one
            // is deserialized a second time below.
            string result = clsApi.PostApijson("Horo/getbasicval", JsonConvert.SerializeObject(bd), clsApi.rootUrl_KPS);
            try {
                var data = JsonConvert.DeserializeObject<Dictionary<string, string>>(result);
                ppos = astro.getpp(JsonConvert.DeserializeObject<double[]>(data["ppraw"]), true);
                lstchart = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(data["lagnachartdetailed"]);
                // Updating the static fields lets other screens that read clsAstroCalc see the
                // recalculated chart.
                clsAstroCalc.pp = JsonConvert.DeserializeObject<double[]>(data["ppraw"]);
                clsAstroCalc.ppF2 = JsonConvert.DeserializeObject<double[]>(data["ppF2"]);
                clsAstroCalc.varga = JsonConvert.DeserializeObject<int[,]>(data["varga"]);
                clsAstroCalc.lagnachart = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(data["lagnachartdetailed"]);
                clsAstroCalc.currentBirthdta = bd;
                clsAstroCalc.Tithi = Convert.ToInt32(data["Tithi"]);
                // If any step in the try throws, the assignments before it stay in effect and the
                // rebuild is skipped.
                addControls();
            }
            catch (Exception) {
            }
            // Reached whether or not parsing succeeded, so the loading page is hidden in both
            // cases.
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
        }
        private async void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e) {
            switch (e.StatusType) {
                case GestureStatus.Running:
                    // Only downward drags move the frame.
                    if (e.TotalY > 0) {
                        await RecordPlayFrame.TranslateTo(0, e.TotalY, 250);
                        Verticaltransition = e.TotalY;
                    }
                    break;
                case GestureStatus.Completed:
                    // A release more than 75 units down slides the frame to 200 and pops the top
                    // popup, if the stack has one.
                    if (Verticaltransition > 75) {
                        await RecordPlayFrame.TranslateTo(0, 200, 100);
                        if (PopupNavigation.Instance.PopupStack.Any()) {
                            await PopupNavigation.Instance.PopAsync();
                        }
                    }
                    else {
                        await RecordPlayFrame.TranslateTo(0, e.TotalY, 250);
                    }
                    break;
                default: break;
            }
        }
    }
}
