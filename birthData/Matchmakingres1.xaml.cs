/*
 * Shows two people's birth details, ascendant charts and planet tables, rebuilt from JSON stored
 * in the application's Properties under "bdMM" and "MatchMakinResult". OnAppearing runs once per
 * page instance: it shows the activity indicator and queues setData on the UI thread. setData
 * clears labels from any earlier run, then fills each chart and its grid. setPP writes one row per
 * planet through setLabel.
 */
using birthData.Gen_Classes;
using birthData.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace birthData
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Matchmakingres1 : ContentPage
    {
        public Models.clsBirthdataMM bdMM;
        clsLanguage lang = new clsLanguage();
        bool appearing;
        double[,] centerpointsMale;
        double height;
        double widdth;


        public Matchmakingres1()
        {
            InitializeComponent();
            lang.LoadLanguage(this.mainGrid);
        }
        async Task startindicator()
        {
            activity.IsRunning = true;
            activity.IsEnabled = true;
            activity.IsVisible = true;
        }
        void stopindicator()
        {
            activity.IsEnabled = false;
            activity.IsVisible = false;
            activity.IsRunning = false;
        }
        protected override async void OnAppearing()
        {
            // The flag is set in finally, so later appearances skip the reload whether or not the
            // first attempt threw.
            if (!appearing)
            {

                try
                {
                    await startindicator();
                    // setData edits the visual tree, so it is queued on the UI thread; the awaited
                    // task finishes once the call is queued, not when setData is done.
                    await Task.Run(() => Device.BeginInvokeOnMainThread(() =>
                    {
                        setData();


                    }));

                }
                catch (Exception ex)
                {

                }
                finally
                {
                    appearing = true;
                    stopindicator();
                }
            }
        }
        public async void setData()
        {
            string chartTitle = clsLanguage.getLanguageString("Lagna Chart");

            gridchart2.Children.Clear();
            gridChart1.Children.Clear();
            // Only labels with both row and column above zero are removed, which keeps the header
            // row and column; ToList snapshots the children so removing them does not alter the
            // collection being walked.
            grid1.Children.ToList().OfType<Label>().ForEach(x =>
              {
                  if(Grid.GetRow(x) >0 &&Grid.GetColumn(x)>0)
                  grid1.Children.Remove(x);
              });
            grid2.Children.ToList().OfType<Label>().ForEach(x =>
            {
                if (Grid.GetRow(x) > 0 && Grid.GetColumn(x) > 0)
                    grid2.Children.Remove(x);
            });
            // Translates the remaining header labels again after the grid was cleared.
            lang.LoadLanguage(this.grid1);
            lang.LoadLanguage(this.grid2);

            bdMM = Newtonsoft.Json.JsonConvert.DeserializeObject<Models.clsBirthdataMM>(Xamarin.Forms.Application.Current.Properties["bdMM"].ToString());
            lblmaledetails.Text = bdMM.MName + " " + Gen_Classes.clsGen.getDateTime(bdMM.MDate, bdMM.MMonth, bdMM.MYear, bdMM.MHour, bdMM.MMinutes, bdMM.MSeconds);
            lblFemaledetails.Text = bdMM.FName + " " + Gen_Classes.clsGen.getDateTime(bdMM.FDate, bdMM.FMonth, bdMM.FYear, bdMM.FHour, bdMM.FMinutes, bdMM.FSeconds);
            // The result is a list of planet lists: indexes 0 and 2 feed the first chart and
            // table, indexes 5 and 7 feed the second.
            List<List<Dictionary<string, string>>> lst = Newtonsoft.Json.JsonConvert.DeserializeObject<List<List<Dictionary<string, string>>>>(Xamarin.Forms.Application.Current.Properties["MatchMakinResult"].ToString());
            try
            {
                // The ascendant sign is the first entry's Rashi plus one, so a Rashi of "3" is
                // passed as 4.
                gridChart1.Children.Add(new ContentViews.NorthChart1(lst[0], Convert.ToInt32(lst[0][0]["Rashi"]) + 1, chartTitle, false, 0d, 0d, Models.Tooltype.lagnachart, false, false));
                setPP(lst[2], grid1);
                gridchart2.Children.Add(new ContentViews.NorthChart1(lst[5], Convert.ToInt32(lst[5][0]["Rashi"]) + 1, chartTitle, false, 0d, 0d, Models.Tooltype.lagnachart, false, false));
                setPP(lst[7], grid2);
            }
            catch (Newtonsoft.Json.JsonReaderException)
            {
            }

        }
        /// <summary>
        /// Fills rows 1 to 10 from the first ten entries, so the list needs at least ten. Rashi and
        /// SubLord are cut to three characters, so "Aries" shows as "Ari", and a shorter value
        /// throws.
        /// </summary>
        void setPP(List<Dictionary<string, string>> lst, Grid grid)
        {
            for (int i = 0; i < 10; i++)
            {
                Dictionary<string, string> p = lst[i];
                setLabel(p["Rashi"].Substring(0, 3), i + 1, 1, grid);
                setLabel(p["Degree"], i + 1, 2, grid);
                setLabel(p["SignLord"], i + 1, 3, grid);
                setLabel(p["Nakshatra"] + "-" + p["Pad"], i + 1, 4, grid);
                setLabel(p["NakshatraLord"], i + 1, 5, grid);
                setLabel(p["SubLord"].Substring(0, 3), i + 1, 6, grid);
                setLabel(p["SubSubLord"], i + 1, 7,grid);
            }
        }
        /// <summary>
        /// The text goes through the language lookup, and the label is placed at column col and row
        /// row.
        /// </summary>
        void setLabel(string str, int row, int col,Grid grid)
        {
            grid.Children.Add(new Label
            {
                Text = clsLanguage.getLanguageString(str),
                HorizontalTextAlignment = TextAlignment.Center,
            }, col, row);
        }
    }
}
