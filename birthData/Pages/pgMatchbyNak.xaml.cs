using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using birthData.AstroClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using birthData.Popups;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

namespace birthData.Pages
{
    /// <summary>
    /// Our code behind class for our Match By Nakshatra page
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgMatchbyNak : ContentPage
    {
        /// <summary>
        /// Stores the group of Nakshatras
        /// </summary>
        string[] nakname;
        /// <summary>
        /// Stores the group of Rashi
        /// </summary>
        string[] rashinames;
        /// <summary>
        /// A nakbyname used in storing the Nakshatra+Rashi for male
        /// </summary>
        nakbyname person1 = new nakbyname();
        /// <summary>
        /// A nakbyname used in storing the Nakshatra+Rashi for Female
        /// </summary>
        nakbyname person2 = new nakbyname();

        /// <summary>
        /// List for Male People for xaml page
        /// </summary>
        ObservableCollection<nakbyname> obMalename = new ObservableCollection<nakbyname>();
      
        /// <summary>
        /// List for FeMale People for xaml page
        /// </summary>
        ObservableCollection<nakbyname> obFemalename = new ObservableCollection<nakbyname>();
        
        /// <summary>
        /// The constructor of the page class
        /// You have two listviews for Male and Female names.
        /// Each name is shown with its rashi and nakshatra names
        /// </summary>
        public pgMatchbyNak()
        {
            // Both name arrays must be filled before the lists are built, since the constructor
            // indexes them and the selection handlers search them by name.
            nakname = clsAstroCalc.getNakNames(); //Get the Nakshatra names group
            rashinames = clsAstroCalc.getRashiNames(); // Get the Rashi Names group
            InitializeComponent();
            // Each male entry swaps its 1-based rashi and nakshatra numbers for display names, so
            // "1" becomes element 0 of each array. A number of 0, one past the array length, or
            // non-numeric text throws while the page is being built.
            obMalename = JsonConvert.DeserializeObject<ObservableCollection<nakbyname>>(JsonConvert.SerializeObject(clsPredictions.lstNakByNames.Where(x => x.gender=="m").Select(x => new nakbyname { ID = x.ID, engcharacter = x.engcharacter,nakshatrano= nakname[Convert.ToInt32(x.nakshatrano) - 1], rashino= rashinames[Convert.ToInt32(x.rashino) - 1]}).ToList()));
            obFemalename = JsonConvert.DeserializeObject<ObservableCollection<nakbyname>>(JsonConvert.SerializeObject(clsPredictions.lstNakByNames.Where(x => x.gender == "f").Select(x => new nakbyname { ID = x.ID, engcharacter = x.engcharacter, nakshatrano = nakname[Convert.ToInt32(x.nakshatrano) - 1], rashino = rashinames[Convert.ToInt32(x.rashino) - 1]}).ToList()));
            listViewm.ItemsSource = obMalename;
            listViewf.ItemsSource = obFemalename;
           
           
        }
        /// <summary>
        /// Function to start the Activity indcator
        /// </summary>
        /// <returns></returns>
        private async Task startindicator()
        {
            activity.IsRunning = true;
            activity.IsEnabled = true;
            activity.IsVisible = true;
        }
        /// <summary>
        /// Function to stop the Activity Indicator
        /// </summary>
        private void stopindicator()
        {
            activity.IsEnabled = false;
            activity.IsVisible = false;
            activity.IsRunning = false;
        }
        /// <summary>
        /// List view for Male name for xaml page
        /// </summary>
        /// <param name="sender">List view</param>
        /// <param name="e">textchanged</param>
        private void ent1_TextChanged(object sender, TextChangedEventArgs e)
        {
            listViewm.IsVisible = true;
            if (!string.IsNullOrEmpty(ent1.Text))
            {
                // The search ignores case and matches only from the start of the name. Typing "ra"
                // keeps "Ravi" and drops "Arav". The filtered view is a plain List, and clearing
                // the box puts the full collection back.
                listViewm.ItemsSource = (from x in obMalename where x.engcharacter.ToUpper().StartsWith(ent1.Text.ToUpper()) select x).ToList();
            }
            else
            {
                listViewm.ItemsSource = obMalename;
            }
        }
        /// <summary>
        /// List view for Female name for xaml page
        /// </summary>
        /// <param name="sender">Listview</param>
        /// <param name="e">Female textchanged</param>
        private void ent2_TextChanged(object sender, TextChangedEventArgs e)
        {
            listViewf.IsVisible = true;
            if (!string.IsNullOrEmpty(ent2.Text))
            {
                listViewf.ItemsSource = (from x in obFemalename where x.engcharacter.ToUpper().StartsWith(ent2.Text.ToUpper()) select x).ToList();
            }
            else
            {
                listViewf.ItemsSource = obFemalename;
            }
        }
        /// <summary>
        /// Select event for Male
        /// </summary>
        /// <param name="sender">List view</param>
        /// <param name="e">Selected event</param>
        private void listViewm_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // ItemSelected also fires with a null item when the selection is cleared, so this
            // check keeps person1 unchanged in that case.
            if (listViewm.SelectedItem != null)
            {
                // Hiding the list once a choice is made shows the pick is done. Typing in the
                // entry again shows the list again.
                listViewm.IsVisible = false;
                nakbyname temp = (nakbyname)((ListView)sender).SelectedItem;
                // This reverses the constructor's lookup: the display name is found in rashinames
                // and turned back into the 1-based number the server expects. A name not in the
                // array gives IndexOf -1, which becomes "0".
                person1.rashino = (Array.IndexOf(rashinames, temp.rashino) + 1).ToString();
                person1.nakshatrano = (Array.IndexOf(nakname, temp.nakshatrano) + 1).ToString();
            }
        }
        /// <summary>
        ///  Select event for Female
        /// </summary>
        /// <param name="sender">List view</param>
        /// <param name="e">Selected event</param>
        private void listViewf_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (listViewf.SelectedItem != null)
            {
                listViewf.IsVisible = false;
                nakbyname temp = (nakbyname)((ListView)sender).SelectedItem;
                person2.rashino = (Array.IndexOf(rashinames, temp.rashino) + 1).ToString();
                person2.nakshatrano = (Array.IndexOf(nakname, temp.nakshatrano) + 1).ToString();
            }
        }
        /// <summary>
        /// For Male and female Name, getting the Result
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btngetResult_Clicked(object sender, EventArgs e)
        {
            GetResult();
        }
        /// <summary>
        /// Passing the values to the Api server to get the relationship analysis
        /// based on the Rashi and Nakshatra
        /// </summary>
        private async void GetResult()
        {
            // Dictonary object to store the result from server
            Dictionary<string, string> dictres=null;
            bool resultsuccess = false;
            try
            {
                // startindicator has no awaits inside it, so it finishes synchronously before the
                // background work starts.
                await startindicator();
                // The network call and the parsing run off the UI thread so the indicator keeps
                // spinning and the page stays responsive.
                await Task.Run(() =>
                {
                    //From the api method will return the result as json object and store it in string varaible
                    string strres = clsApi.PostApijson("match/getMatchbyName?rashino1=" + person1.rashino + "&rashino2=" + person2.rashino + "&nakno1=" + person1.nakshatrano + "&nakno2=" + person2.nakshatrano, "", "https://api.astrology.example/");
                    dictres = JsonConvert.DeserializeObject<Dictionary<string, string>>(strres);
                    resultsuccess = true;
                });
            }
            catch (Exception)
            {
                // Any failure just leaves the page as it is. The finally block still runs, so the
                // indicator is stopped, and resultsuccess stays false, so no navigation happens.
                return;
            }
            finally
            {
                // The result page opens only when the call returned and its JSON parsed to a
                // dictionary. A body of "null" parses to null and is skipped here.
                if (resultsuccess && dictres !=null)
                {
                    // Opening the tabpageMatchbyname page and sending Dictonary object as a parameter
                    // This object has result for Male and Female
                    Navigation.PushAsync(new tabpageMatchbyname(dictres));
                }
                stopindicator();
            }
        }
    }
}
