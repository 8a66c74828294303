/*
 * Builds a Kaal Sarp report page: on first appearance it asks clsPredictions.getKaalSarp for a
 * name-keyed result and fills the dosh labels, the optional prediction, a lagna chart in the style
 * set in app settings, and nine rows of planet positions. The appear flag stops OnAppearing from
 * reloading once setData has run. A button leads logged-in users to AskQuestions and others to the
 * login page.
 */
using birthData.AstroClasses;
using birthData.ContentViews;
using birthData.Gen_Classes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static birthData.Gen_Classes.clsGen;

namespace birthData.Pages.Predictions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgKaalsarp : ContentPage
    {
        NorthChart1 lagnachart;
        /// <summary>
        /// Set at the end of setData even after a caught exception, so a failed load is not retried
        /// on later appearances.
        /// </summary>
        public bool appear = false;
        public pgKaalsarp()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            if (appear == false)
            {
                setData();
            }
        }

        public void setData()
        {

            string[] Planets = clsAstroCalc.getPlanetNames();
            string[] Rashi =clsAstroCalc.getRashiNames();
            Gen_Classes.clsGen.startindicator();
            try
            {
               
                
               clsPredictions objPredictions = new clsPredictions();
                // Keys read by indexer must exist: a missing PlanetPosition, Dosh or
                // DoshGridHeading throws and is caught below, leaving later labels unfilled.
                Dictionary<string, string> kaalSarp = objPredictions.getKaalSarp(clsAstroCalc.pp);
                // Each row holds a Rashi index, a planet index, then two values shown as text.
                string[,] PlanetPosition = JsonConvert.DeserializeObject <string[,]>( kaalSarp["PlanetPosition"]);
                
                if (kaalSarp.ContainsKey("Prediction"))
                {
                    string[] predictionData = JsonConvert.DeserializeObject<string[]>(kaalSarp["Prediction"]);
                    // Only element 1 is shown; an array shorter than two throws into the catch.
                    lblPrediction.Text = predictionData[1];
                }
                else
                {
                    lblPrediction.IsVisible = false;
                }
                lbldosh.Text = kaalSarp["Dosh"];
                tbKaalSarpgrid.Text = kaalSarp["DoshGridHeading"];

                string ChartTitle = clsLanguage.getLanguageString("Lagna Chart");
                // Cleared first so a repeated setData call replaces the chart instead of stacking
                // another.
                gridLagnaChart.Children.Clear();
                if (Models.clsAppSettings.ChartStyle == Models.chartstyle.North)
                {
                    // Passes the first entry's Rashi plus one, so a stored "0" becomes 1.
                    lagnachart = new NorthChart1(clsAstroCalc.lagnachart
                        , Convert.ToInt32(clsAstroCalc.lagnachart[0]["Rashi"]) + 1, ChartTitle, false);
                    gridLagnaChart.Children.Add(lagnachart);
                }
                else if (birthData.Models.clsAppSettings.ChartStyle == Models.chartstyle.South)
                {
                    gridLagnaChart.Children.Add(new SouthChart(clsAstroCalc.lagnachart
                       , ChartTitle, Models.Tooltype.lagnachart, false));
                }
                else if (birthData.Models.clsAppSettings.ChartStyle == Models.chartstyle.Bangla)
                {
                    gridLagnaChart.Children.Add(new BanglaChart(clsAstroCalc.lagnachart
                        , ChartTitle, Models.Tooltype.lagnachart));
                }

                // Fills labels tbrashi1…tbrashi9 and their siblings by name, so PlanetPosition
                // needs nine rows of four columns.
                for (int i = 0; i<9;i++)
                {
                   ( (Label)FindByName("tbrashi" + (i+1).ToString())).Text = Rashi[Convert.ToInt32(PlanetPosition[i, 0])];
                    ((Label)FindByName("tbPl" + (i+1).ToString())).Text = Planets[Convert.ToInt32(PlanetPosition[i, 1])];
                    ((Label)FindByName("tbdms" + (i+1).ToString())).Text =  PlanetPosition[i, 2];
                    ((Label)FindByName("tbvalue" + (i+1).ToString())).Text =  PlanetPosition[i, 3];
                }
            }
            catch (Exception e)
            {
                // Errors go only to debug output; the page keeps whatever was set before the
                // failure.
                System.Diagnostics.Debug.WriteLine(e);
            }
            appear = true;
            // Runs on both paths because the catch swallows the exception, so the indicator
            // started above always stops.
            Gen_Classes.clsGen.stopindicator();
        }

        private async void btnAsknow_Clicked(object sender, EventArgs e)
        {
            if (Gen_Classes.clsGen.isUserLogin)
            {
                await App.Current.MainPage.Navigation.PushAsync(new AskQuestions());
            }
            else
            {
                App.Current.MainPage.Navigation.PushAsync(new loginuser(false));
            }
            
        }
    }
}
