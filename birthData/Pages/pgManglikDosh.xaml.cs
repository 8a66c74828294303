/*
 * Shows a Manglik check for the current birth data: on the page's first appearance it posts that
 * data to a remote chart service and renders the lagna and moon charts in the user's chart style.
 * From the reply, the first entries of lists 3 and 4 fill the two result labels, and list 3
 * decides whether the prediction button is shown. The prediction text is kept in a field so the
 * button can later open the prediction page with it. The two buttons check network state or login
 * before navigating.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using birthData.Gen_Classes;
using birthData.Models;
using System.Collections.Generic;
using System;
using System.Linq;
using Newtonsoft.Json;
using birthData.AstroClasses;
using birthData.Pages.Predictions;
using birthData.ContentViews;
 
namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgManglikDosh : ContentPage
    {
       
            /// <summary>
            /// Set at the end of setData, even when loading fails, so OnAppearing loads the data
            /// only once and returning to the page does not reload it.
            /// </summary>
            public bool appear=false;
          /// <summary>
          /// Filled by setData from the Prediction entry and handed to the prediction page; null
          /// when the reply has no prediction.
          /// </summary>
          string[] prediciontext;
        public pgManglikDosh()
        {
            InitializeComponent();

           
        }
        protected override void OnAppearing()
        {
            if (appear==false)
            {
                setData();
                DependencyService.Get<Interfaces.ILoadingPageService>().HideLoadingPage();
            }
        }
       
        public void setData()
        {
            try
            {
                birthdata bd = clsGen.getCurrnetbirthdata();
                var result = getResult(bd);
                // The reply is a JSON list of lists of string dictionaries, and only the first
                // dictionary of lists 3 and 4 is read below.
                var mdata = JsonConvert.DeserializeObject<List<List<Dictionary<string, string>>>>(result);

                string langnchart = clsLanguage.getLanguageString("Lagna Chart");
                string moonchart = clsLanguage.getLanguageString("Moon Chart");
              
              
              gridChartL.Children.Clear();
                 gridChartM.Children.Clear();
               



                // Chart rows come from static state in clsAstroCalc, which must already hold the
                // current chart before this page loads.
                List<Dictionary<string, string>> rtLagna = clsAstroCalc.lagnachart;
                
                // The zero-based Rashi becomes one-based, so a stored "0" gives 1.
                int LagnaRashi = Convert.ToInt32(rtLagna[0]["Rashi"]) + 1;
                // If no row has Planets equal to "2", FirstOrDefault returns null and the indexing
                // throws, leaving both labels unset.
                int MoonHouse = Convert.ToInt32(rtLagna.FirstOrDefault(x => x["Planets"] == "2")["Rashi"]) + 1;
                // North charts take an explicit starting rashi, so both charts share rtLagna and
                // differ only in that rashi; South and Bangla charts are told apart by the
                // Tooltype instead.
                if (clsAppSettings.ChartStyle == chartstyle.North)
                {
                    
                    gridChartL.Children.Add(new NorthChart1(rtLagna, LagnaRashi, langnchart, false, 300, 300, Models.Tooltype.lagnachart,false,false));
                    gridChartM.Children.Add(new NorthChart1(rtLagna, MoonHouse, moonchart, false, 300, 300, Models.Tooltype.lagnachart, false, false));
                   
                }
                else if (clsAppSettings.ChartStyle == chartstyle.South)
                {
                   
                    gridChartL.Children.Add(new SouthChart(rtLagna, langnchart, Models.Tooltype.lagnachart, false));
                    gridChartM.Children.Add(new SouthChart(rtLagna, moonchart, Models.Tooltype.moonchart, false));
                }
                else if (clsAppSettings.ChartStyle == chartstyle.Bangla)
                {
                  gridChartL.Children.Add(new BanglaChart(rtLagna, langnchart, Models.Tooltype.lagnachart));
                    gridChartM.Children.Add(new BanglaChart(rtLagna, moonchart, Models.Tooltype.moonchart));
                 
                }
                // Each label gets three lines: the chart name, the position and the result.
                LagnaManglik.Text = mdata[3][0]["chart"] + "\n" + mdata[3][0]["Position"] + "\n" + mdata[3][0]["Result"];
                    MoonManglik.Text = mdata[4][0]["chart"] + "\n" + mdata[4][0]["Position"] + "\n" + mdata[4][0]["Result"];
                // The Prediction value is itself a JSON string array, so it is deserialized a
                // second time.
                if (mdata[3][0].ContainsKey("Prediction"))
                {

                    manglikPred.IsVisible = true;
                    prediciontext = JsonConvert.DeserializeObject<string[]>(mdata[3][0]["Prediction"]);
                    


                }
                else
                {
                    manglikPred.IsVisible = false;
                   
                    prediciontext = null;
                }
                    

               
            }
            catch (Exception ex)
            {
            }
            appear = true;
        }

        private string getResult(birthdata bd)
        {
            var json = JsonConvert.SerializeObject(bd);

            // Settings are sent as enum integers, and the bool flag as "True" or "False".
            var part = "match/getMatchpp?lang=" + ((int)clsAppSettings.DefaultLanguage).ToString() + "&shortname=" + ((int)clsAppSettings.plShortname).ToString()
                + "&showuranepplu=" + clsAppSettings.ShowUraNepPlu.ToString() + "&blnretnum=true";

            return clsApi.PostApijson(part, json, "https://charts.example/");
        }
        private void manglikPred_Clicked(object sender, EventArgs e)
        {
            // The prediction page is opened only with a network connection.
            if(clsGen.NetConnected)
            {
                Navigation.PushAsync(new manglikPrediction( prediciontext));

            }
            else
            {
                DisplayAlert(clsGen.appname, "Internet Required", "Ok");
            }
        }

        private async void btnAsknow_Clicked(object sender, EventArgs e)
        {
            // Users who are not logged in are sent to the login page instead of the question page.
            if (clsGen.isUserLogin)
            { 
             await   Application.Current.MainPage.Navigation.PushAsync(new AskQuestions());
            }
            else
            {
                Application.Current.MainPage.Navigation.PushAsync(new loginuser(false));
            }
        }
    }
}
