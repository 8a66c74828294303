/*
 * Shows a birth-chart page that draws the lagna chart in the user's chosen style and explains the
 * gemstones for the lords of the first, fifth and ninth houses. The data is built once, on the
 * first appearance, from the shared chart and planet data in clsAstroCalc. Any exception while
 * building is swallowed, so the labels keep whatever was set before it. The ask button opens the
 * question page for a logged-in user and the login page otherwise.
 */
using birthData.AstroClasses;
using birthData.Gen_Classes;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace birthData.Pages.Predictions
{
    public partial class pgGems : ContentPage
    {
        /// <summary>
        /// Set only for the North style; the South and Bangla charts are added to the grid without
        /// being kept.
        /// </summary>
        private ContentViews.NorthChart1 lagnachart;

        public bool appear;

        public pgGems()
        {
            InitializeComponent();
           
        }

        protected override void OnAppearing()
        {
            // Rebuilding happens only while appear is false; resetting this public flag makes the
            // next appearance run setData again.
            if (!appear)
            {
                setData();
                appear = true;
            }
        }

        public void setData()
        {
            try
            {
                string title = Gen_Classes.clsLanguage.getLanguageString("Lagna Chart");

                List<Dictionary<string, string>> ll = clsAstroCalc.lagnachart;

                // Clearing first keeps a repeat call from stacking a second chart in the grid.
                gridLagnaChart.Children.Clear();

                if (Models.clsAppSettings.ChartStyle == Models.chartstyle.North)
                {
                    lagnachart = new ContentViews.NorthChart1(ll, Convert.ToInt32(ll[0]["Rashi"]) + 1, "Lagna Chart",false,0,0,Models.Tooltype.lagnachart);
                    gridLagnaChart.Children.Add(lagnachart);
                }
                else if (Models.clsAppSettings.ChartStyle == Models.chartstyle.South)
                {
                    gridLagnaChart.Children.Add(new ContentViews.SouthChart(ll, title, Models.Tooltype.lagnachart, false));
                }
                else if (Models.clsAppSettings.ChartStyle == Models.chartstyle.Bangla)
                {
                    gridLagnaChart.Children.Add(new ContentViews.BanglaChart(ll, title, Models.Tooltype.lagnachart));
                }

                // Rows 0, 1 and 2 are the first, fifth and ninth houses: column 0 indexes pnames,
                // column 1 indexes rnames, and column 2 holds the stone and its purpose joined by
                // an underscore.
                string[,] s = clsPredictions.getGemsPrediction(clsAstroCalc.pp);

                string[] pnames = clsAstroCalc.getPlanetNames();

                string[] rnames = clsAstroCalc.getRashiNames();

                var fl = pnames[Convert.ToInt32(s[0, 0])];
                var sl = pnames[Convert.ToInt32(s[1, 0])];
                var nl = pnames[Convert.ToInt32(s[2, 0])];

                lblrashidetails.Text = "Sign of First House is " + rnames[Convert.ToInt32(s[0, 1])] + " and Its lord is " + fl + "\n\n" +
                                       "Sign of Fifth House is " + rnames[Convert.ToInt32(s[1, 1])] + " and Its lord is " + sl + "\n\n" +
                                       "Sign of Ninth House is " + rnames[Convert.ToInt32(s[2, 1])] + " and Its lord is " + nl
                                       ;

                // Without an underscore the [1] lookup below throws, and the catch leaves the
                // remaining labels unset.
                string[] ss1 = s[0, 2].Split('_');
                string[] ss2 = s[1, 2].Split('_');
                string[] ss3 = s[2, 2].Split('_');

                lblFisrtHouse.Text = "The stone of " + fl + "..i.e.." + ss1[0] + " is for.." + ss1[1];
                lblFifthHouse.Text = "The stone of " + sl + "..i.e.." + ss2[0] + " is for.." + ss2[1];
                lblNinthtHouse.Text = "The stone of " + nl + "..i.e.." + ss3[0] + " is for.." + ss3[1];
            }
            catch (Exception)
            {

            }
        }

        private async  void  btnAsknow_Clicked(object sender, EventArgs e)
        {
            if(Gen_Classes.clsGen.isUserLogin == true){
                await  App.Current.MainPage.Navigation.PushAsync(new Pages.AskQuestions());
                
            }else{
                // The push to the login page is started but not awaited.
                _ = App.Current.MainPage.Navigation.PushAsync(new loginuser(false));
            }

        }
    }
}
