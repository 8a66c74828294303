/*
 * Shows a lagna chart in the chart style chosen in settings, a planet-positions panel and a
 * house-position (Chalit) grid. When the page appears, setData runs until one load succeeds. It
 * takes birth data from the application properties or builds default values from the current time,
 * but the chart, planet and house data come from static members of clsAstroCalc. For North charts,
 * rotating the chart pushes its rotation into the planet panel. The panel's showsymbols event
 * redraws everything through setData.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using birthData.AstroClasses;
using birthData.ContentViews;
using birthData.Gen_Classes;
using birthData.Models;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using birthData.Interfaces;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class kund : ContentPage
    {
        clsAstroCalc astro = new clsAstroCalc();
        clsLanguage lang = new clsLanguage();
        List<List<Dictionary<string, string>>> lst = new List<List<Dictionary<string, string>>>();
        birthdata bd = new birthdata();
        /// <summary>
        /// Planet positions from the last load, kept so chartRotate can redraw the panel without
        /// recomputing them.
        /// </summary>
        List<Dictionary<string, string>> ppos;
        /// <summary>
        /// Set only when the North style is drawn, and chartRotate reads its rotation.
        /// </summary>
        NorthChart1 chart;
        SouthChart schart;

        int lblplnetno = 1;
        PlanetPositions pp;
        private static double height = 0, widdth = 0;

        /// <summary>
        /// Becomes true only after a load succeeds, so a failed load is tried again the next time
        /// the page appears.
        /// </summary>
        public bool appear = false;
        bdshort bds = new bdshort();
        double[,] centerpoints;
        /// <summary>
        /// Filled by loadBhav, and setLabel relies on it when it turns planet indexes into names.
        /// </summary>
        string[] plnames;
        string textWhatsapp = string.Empty;

        public kund()
        {
            // Localizes the fixed column headers of the house-position grid.
            InitializeComponent();
            lblh0.Text = clsLanguage.getLanguageString("Bhav");
            lblh1.Text = clsLanguage.getLanguageString("Sign");
            lblh3.Text = clsLanguage.getLanguageString("D:M:S");
            lblh2.Text = clsLanguage.getLanguageString("Lord");
            lblh4.Text = clsLanguage.getLanguageString("Nak");
            lblh5.Text = clsLanguage.getLanguageString("Pad");
            lblh6.Text = clsLanguage.getLanguageString("NL");
            lblh7.Text = clsLanguage.getLanguageString("SL");
        }

        /// <summary>
        /// Awaits a short delay after turning the spinner on, which lets the UI show it before the
        /// chart work runs.
        /// </summary>
        async Task startindicator()
        {
            activity.IsRunning = true;
            activity.IsEnabled = true;
            activity.IsVisible = true;
            await Task.Delay(200);
        }

        void stopindicator()
        {
            activity.IsEnabled = false;
            activity.IsVisible = false;
            activity.IsRunning = false;
        }
        private async void ContentPage_Appearing(object sender, EventArgs e)
        {
            // Skips reloading while a previous load is still valid.
            if (!appear)
            {

                setData();
            }

        }

        /// <summary>
        /// Async void, so callers cannot await it, and a second call can overlap one still running.
        /// </summary>
        public async void setData()
        {
            stkPP.Children.Clear();
            gridLagnaChart.Children.Clear();
            await startindicator();
            // This local hides the bd field, and here it only supplies the date shown in the chart
            // header.
            birthdata bd = null;
            if (clsGen.CheckPropertiesContains("bd"))
                bd = JsonConvert.DeserializeObject<birthdata>(Application.Current.Properties["bd"].ToString());

            // Without stored data, birth and transit time both default to the current moment, with
            // fixed coordinates and time zone written as strings.
            if (bd == null)
            {
                bd = new birthdata();
                var dt = DateTime.Now;
                bd.Date = dt.Day.ToString();
                bd.Month = dt.Month.ToString();
                bd.Year = dt.Year.ToString();
                bd.Hour = dt.Hour.ToString();
                bd.Minutes = dt.Minute.ToString();
                bd.Seconds = dt.Second.ToString();
                bd.Lattitude = "28.40N";
                bd.Longitude = "77.13E";
                bd.TimeZone = "5.30";
                bd.ayanmasa = clsAppSettings.Ayanamsha;
                bd.truerahuketu = clsAppSettings.rahuketu;
                bd.WarTimeHour = "0";
                bd.WarTimeMin = "0";
                bd.WartimeSign = "0";
                bd.TransitDate = dt.Day.ToString();
                bd.TransitMonth = dt.Month.ToString();
                bd.TransitYear = dt.Year.ToString();
                bd.TransitHour = dt.Hour.ToString();
                bd.TransitMinutes = dt.Minute.ToString();
                bd.TransitSeconds = dt.Second.ToString();
                bd.TransitLattitude = "28.40N";
                bd.TransitLongitude = "77.13E";
                bd.TransitTimeZone = "5.30";
            }
            string sdate = clsLanguage.getDateofBirthString(bd.Date, bd.Month, bd.Year, bd.Hour, bd.Minutes, bd.Seconds, true);

            string header = clsLanguage.getLanguageString("Lagna Chart") + "  (" + sdate + ")";
            try
            {
                var lagnachart = clsAstroCalc.lagnachart;
                // Stored in the field as well, because chartRotate later reloads the panel from
                // it.
                ppos = astro.getpp(clsAstroCalc.pp, true);
                var bhavmiddle = astro.getBhavMiddle(clsAstroCalc.ppF2, true);
                if (clsAppSettings.ChartStyle == chartstyle.North)
                {
                    // The second argument is the first entry's Rashi plus one, so a Rashi of "0"
                    // passes 1.
                    chart = new NorthChart1(lagnachart, Convert.ToInt32(lagnachart[0]["Rashi"]) + 1, header, false, 0, 0, Models.Tooltype.LagnaChartDetailed);
                    chart.rotateChart += chartRotate;
                    gridLagnaChart.Children.Add(chart);
                }
                else if (clsAppSettings.ChartStyle == chartstyle.South)
                {
                    schart = new SouthChart(lagnachart, header, Models.Tooltype.lagnachart);
                    gridLagnaChart.Children.Add(schart);
                }
                else if (clsAppSettings.ChartStyle == chartstyle.Bangla)
                {
                    gridLagnaChart.Children.Add(new BanglaChart(lagnachart, header, Models.Tooltype.lagnachart));
                }
                // The title shows the Ayan enum name for the current ayanamsha with underscores
                // turned into spaces.
                pp = new PlanetPositions(ppos, clsLanguage.getLanguageString("Planet Positions") + " (" + ((Ayan)clsAppSettings.Ayanamsha).ToString().Replace('_', ' ') + ")", true);
                pp.showsymbols += showsymbols;
                stkPP.Children.Clear();
                stkPP.Children.Add(pp);
                lblhP.Text = clsLanguage.getLanguageString("House Position") + " (" + clsLanguage.getLanguageString("Chalit") + ")";
                loadBhav(bhavmiddle);
                // Set only after the charts, panel and house grid have all been built without an
                // exception.
                appear = true;
            }
            catch (Exception ex)
            {
                // Any failure in building the charts ends up here as one generic toast, and the
                // spinner is still stopped below.
                DependencyService.Get<IToastMessage>().Show("Error While Generating Charts");
            }
            stopindicator();
        }

        void showsymbols(object sender, EventArgs e)
        {
            setData();
        }

        /// <summary>
        /// Only subscribed for North charts, so chart is never null when this handler runs.
        /// </summary>
        void chartRotate(object sender, EventArgs e)
        {
            pp.rotate = chart.rotate;
            pp.loadppres(ppos);
        }
        void loadBhav(List<Dictionary<string, string>> lst)
        {
            // Clears the labels from the last load so rows do not pile up, and keeps labels whose
            // ClassId is "NA".
            gridhousepos.Children.OfType<Label>().Where(x => x.ClassId != "NA").ToList().ForEach(x => gridhousepos.Children.Remove(x));
            var naknames = clsAstroCalc.getNakNames();
            plnames = clsAstroCalc.getPlanetNames();
            var rashinames = clsAstroCalc.getRashiNames();
            // Entry i fills row i+1 in columns 1 to 7, and row 0 and column 0 are left to labels
            // outside this loop.
            for (int i = 0; i < lst.Count; i++)
            {
                var dic = (lst[i]);
                setLabel(rashinames[Convert.ToInt32(dic["Rashi"])], i + 1, 1, gridhousepos);
                setLabel(dic["SignLord"], i + 1, 2, gridhousepos, true);
                setLabel(dic["Degree"], i + 1, 3, gridhousepos);
                setLabel(naknames[Convert.ToInt32(dic["Nakshatra"])], i + 1, 4, gridhousepos);
                setLabel(dic["Pad"], i + 1, 5, gridhousepos);
                setLabel((dic["NakshatraLord"]), i + 1, 6, gridhousepos, true);
                setLabel((dic["SubLord"]), i + 1, 7, gridhousepos, true);
            }
        }

        public void ClickShare()
        {
        }

        /// <summary>
        /// Text is passed through the language lookup, and setLabel is only called with row and
        /// column values from loadBhav.
        /// </summary>
        void setLabel(string str, int row, int col, Grid grid, bool addcolor = false)
        {
            Label lbl = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Text = clsLanguage.getLanguageString(str),
            };
            // With addcolor, str must be a numeric planet index, for example "3" shows plnames[3]
            // in that planet's color, and a non-numeric value throws.
            if (addcolor)
            {
                lbl.Text = plnames[Convert.ToInt16(str)];
                lbl.TextColor = clsGen.getPlanetColor(str);
            };

            Grid.SetRow(lbl, row);
            Grid.SetColumn(lbl, col);
            grid.Children.Add(lbl);
        }

        /// <summary>
        /// Posts the birth data as JSON, with the language, short-name and Uranus/Neptune/Pluto
        /// settings sent as query values, and returns the response text.
        /// </summary>
        string getResult(birthdata bd)
        {
            var json = JsonConvert.SerializeObject(bd);
            return clsApi.PostApijson("Horo/getppPage?lang=" + ((int)clsAppSettings.DefaultLanguage).ToString() + "&shortname=" + ((int)clsAppSettings.plShortname).ToString() + "&showuranepplu=" + clsAppSettings.ShowUraNepPlu.ToString() + "&blnretnum=true", json, "https://horoscope-api.example/");
        }

        /// <summary>
        /// Goes back to the previous page on the navigation stack.
        /// </summary>
        private void imgHome_Tapped(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }
    }
}
