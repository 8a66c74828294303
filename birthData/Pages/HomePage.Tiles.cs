/*
 * Handles the home page's language picker and tiles, and loads first-run data and saved settings.
 * Most tiles push a feature page onto the navigation stack, but some gate it first: chart tiles
 * need clsAstroCalc.pp to be set, the ask and message tiles need clsGen.isUserLogin, and the
 * Muhurta tiles need clsGen.NetConnected. When a chart is missing, the tile clears the shared
 * blnOpen flag, stores a new PopupBD in the shared popup field and awaits chkPopResult instead of
 * opening the page. DownloadFirstRunData fills static language and wartime tables from one API
 * response and mirrors them to files.
 */
using birthData.AstroClasses;
using birthData.Gen_Classes;
using birthData.Models;
using birthData.Pages.Predictions;
using birthData.Popups;
using birthData_Lordenex.Popups;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.IO;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Color = Xamarin.Forms.Color;

namespace birthData.Pages
{    
	public partial class HomePage : ContentPage
	{
        /// <summary>
        /// Maps picker positions 0 to 13 to languages in picker order. Any other index, such as -1
        /// when nothing is selected, leaves DefaultLanguage unchanged, but LoadPgLanguage still
        /// runs.
        /// </summary>
        private void lang_SelectionChange(Object sender, EventArgs e)
        {
            int index = pkrLang.SelectedIndex;
            if (index == 0)
            {
                clsAppSettings.DefaultLanguage = language.English;
            }
            else if (index == 1)
            {
                clsAppSettings.DefaultLanguage = language.Hindi;
            }
            else if (index == 2)
            {
                clsAppSettings.DefaultLanguage = language.Punjabi;
            }
            else if (index == 3)
            {
                clsAppSettings.DefaultLanguage = language.Gujarati;
            }
            else if (index == 4)
            {
                clsAppSettings.DefaultLanguage = language.Marathi;
            }
            else if (index == 5)
            {
                clsAppSettings.DefaultLanguage = language.Bengali;
            }
            else if (index == 6)
            {
                clsAppSettings.DefaultLanguage = language.Oriya;
            }
            else if (index == 7)
            {
                clsAppSettings.DefaultLanguage = language.Kannad;
            }
            else if (index == 8)
            {
                clsAppSettings.DefaultLanguage = language.Malayalam;
            }
            else if (index == 9)
            {
                clsAppSettings.DefaultLanguage = language.Tamil;
            }
            else if (index == 10)
            {
                clsAppSettings.DefaultLanguage = language.Telegu;
            }
            else if (index == 11)
            {
                clsAppSettings.DefaultLanguage = language.French;
            }
            else if (index == 12)
            {
                clsAppSettings.DefaultLanguage = language.German;
            }
            else if (index == 13)
            {
                clsAppSettings.DefaultLanguage = language.Urdu;
            }

            LoadPgLanguage();
        }

        /// <summary>
        /// Being async void, callers cannot await this, so later code may run before the static
        /// tables are filled. When storage permission is refused, nothing is downloaded or written.
        /// </summary>
        private async void DownloadFirstRunData()
        {
            try
            {
                if (await clsGen.checkPermission())
                {
                    // Posts a serialized clsValidateUser to gen/getFirstRunData. The response is a
                    // JSON object whose values are themselves JSON strings, so each value needs a
                    // second parse.
                    dynamic dt = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, string>>(clsApi.PostApijson("gen/getFirstRunData", Newtonsoft.Json.JsonConvert.SerializeObject(new clsValidateUser()), "https://api.astro-service.example/"));
                    clsLanguage.languagelst = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.List<Gen_Classes.Language>>(dt["Language"]);
                    // The wartime tables are parsed into clsWartime before any file is written, so
                    // a parse failure here also prevents both files from being written.
                    loadWt(dt["Wartime"]);
                    // CreateDirectory does nothing if the folder already exists, so this is needed
                    // only on the first run.
                    Directory.CreateDirectory(clsURLs.directorypath);
                    if (System.IO.File.Exists(clsURLs.langfilepath))
                    {
                        System.IO.File.Delete(clsURLs.langfilepath);
                    }
                    // Each file is deleted, created empty and closed before being written, so it
                    // holds only the latest response text.
                    System.IO.File.Create(clsURLs.langfilepath).Close();
                    System.IO.File.WriteAllText(clsURLs.langfilepath, dt["Language"]);
                    if (System.IO.File.Exists(clsURLs.Wartimefile))
                    {
                        System.IO.File.Delete(clsURLs.Wartimefile);
                    }
                    System.IO.File.Create(clsURLs.Wartimefile).Close();
                    System.IO.File.WriteAllText(clsURLs.Wartimefile, dt["Wartime"]);
                }
                else
                {
                    // The alert is the only result here. No data is fetched and any earlier tables
                    // stay as they were.
                    await DisplayAlert(clsGen.appname, "Storage Permission Required", "Ok");
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Users who are not logged in go to loginuser(true) instead of AskQuestions.
        /// </summary>
        private void askQuestion_Tapped(Object sender, EventArgs e)
        {
            if (clsGen.isUserLogin)
                Navigation.PushAsync(new AskQuestions());
            else
                Navigation.PushAsync(new loginuser(true));
        }
        /// <summary>
        /// Uses the same login gate as askQuestion_Tapped, but SendMessage is the destination.
        /// </summary>
        private void sendMessage_Tapped(Object sender, EventArgs e)
        {
            if (clsGen.isUserLogin)
                Navigation.PushAsync(new SendMessage());
            else
                Navigation.PushAsync(new loginuser(true));
        }
        private async void horopred_Tapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                // No chart has been computed yet, so a birth data popup is shown instead of the
                // prediction pages.
                if (clsAstroCalc.pp == null)
                {
                    blnOpen = false;
                    // A new PopupBD is made only if none exists or the previous one is no longer
                    // on the popup stack. This keeps repeated taps from stacking a second popup.
                    // The argument 4 differs from the 5, 6 and 7 used by the Lal Kitab tiles.
                    if (popup == null || Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any(x => x == popup) == false)
                    {
                        popup = new PopupBD(4);
                        await chkPopResult();
                    }
                }
                else
                {
                    Navigation.PushAsync(new PredictionCarosl());
                }
            }
            catch (Exception)
            {

            }
        }
        private void hora_Tapped(System.Object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new birthData_Lordenex.Pages.pageHora());
        }
        private void loshu_matching_Tapped(System.Object sender, System.EventArgs e)
        {
            // The numerology input is put into the app-wide Properties dictionary before the
            // compatibility page is pushed.
            Application.Current.Properties["NumerologyInput"] = clsGen.getNumeroData();
            Navigation.PushAsync(new birthData.Pages.Numerology.pgCompatibilityPArtner());
        }
        private async void dailymonthly_Tapped(object sender, EventArgs e)
        {
            // A null result from the input editor ends the tap without computing predictions or
            // navigating.
            if (await bdShortInput.editNumerologyInput() == null)
                return;
            // Daily predictions are computed before tabPrediction is pushed.
            clsPredictions.getDailyPredictionres();
            Navigation.PushAsync(new tabPrediction());
        }
        private void settigns_Tapped(System.Object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new birthData_Lordenex.Pages.pgHeaderFooterStng());
        }

        private void matchbyname_Tapped(System.Object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new pgMatchbyNak());
        }

        async private void share_Tapped(System.Object sender, System.EventArgs e)
        {
            PopupShare share = new PopupShare();
            await PopupNavigation.Instance.PushAsync(share);
            // Waits until the share popup reports it is closed, then pops the top of the popup
            // stack.
            await share.PopupClosedTask;
            await PopupNavigation.Instance.PopAsync();
        }
        void LoadApplicationSettings()
        {
            // The settings saved on the settings page, else the defaults of a new clsAppSettings.
            clsAppSettings settings;
            if (!Xamarin.Essentials.Preferences.ContainsKey("AppSettings"))
            {
                settings = new clsAppSettings();
            }
            else
            {
                settings = JsonConvert.DeserializeObject<clsAppSettings>(Xamarin.Essentials.Preferences.Get("AppSettings", ""));
            }
            // Copies each saved hex colour into the static arrColor at the same index. For
            // example, three saved colours overwrite arrColor[0] to arrColor[2] and leave any
            // later entries unchanged. The saved list must not be longer than arrColor.
            for (int i = 0; i < settings.arrcolor.Count(); i++)
            {
                clsAppSettings.arrColor[i] = Color.FromHex(settings.arrcolor[i]);
            }
            // The enum's numeric value is used as the picker position, the reverse of
            // lang_SelectionChange. The two only agree while each language's enum value equals its
            // picker index.
            pkrLang.SelectedIndex = (int)clsAppSettings.DefaultLanguage;
        }

        private void sarvarth_Tapped(System.Object sender, System.EventArgs e)
        {
            // Without a connection, an alert is shown and the Sarvarth Siddhi page is not opened.
            // The alert is not awaited.
            if (!clsGen.NetConnected)
            {
                DisplayAlert(clsGen.appname, "Internet Required", "Ok");
            }
            else
            {
                Navigation.PushAsync(new Pages.Muhurta.pgSarvarthSiddhiYog());
            }
        }

        private void western_Tapped(System.Object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new Test.Testpage());
        }

        private void Dailylagna_Tapped(System.Object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new pgDailyLagnaRashi());
        }

        private void amritSidhi_Tapped(System.Object sender, System.EventArgs e)
        {
            // Uses the same connection gate as sarvarth_Tapped, but for the Amrit Siddhi page.
            if (!clsGen.NetConnected)
            {
                DisplayAlert(clsGen.appname, "Internet Required", "Ok");
            }
            else
            {
                Navigation.PushAsync(new Pages.Muhurta.pgAmratSiddhiYog());
            }
        }

        private void hinduparv_Tapped(System.Object sender, System.EventArgs e)
        {
            // Uses the same connection gate, but for the Hindu festival page.
            if (!clsGen.NetConnected)
            {
                DisplayAlert(clsGen.appname, "Internet Required", "Ok");
            }
            else
            {
                Navigation.PushAsync(new Pages.Muhurta.PageHinduParv());
            }
        }

        private async void lalkitabChart_Tapped(object sender, EventArgs e)
        {
            // Uses the same chart gate as horopred_Tapped, but passes 5 to PopupBD.
            if (clsAstroCalc.pp == null)
            {
                blnOpen = false;
                if (popup == null || Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any(x => x == popup) == false)
                {
                    popup = new PopupBD(5);
                    await chkPopResult();
                }
            }
            else
            {
                Navigation.PushAsync(new Pages.LalKitab.lalKitabtabbed());
            }
        }

        private async void lalkitabVershPhal_Tapped(object sender, EventArgs e)
        {
            // Uses the same chart gate, but passes 6 for the Varshphal tile.
            if (clsAstroCalc.pp == null)
            {
                blnOpen = false;
                if (popup == null || Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any(x => x == popup) == false)
                {
                    popup = new PopupBD(6);
                    await chkPopResult();
                }
            }
            else
            {
                Navigation.PushAsync(new Pages.LalKitab.pgLalkitabVarshphal());
            }
        }

        private async void GrahParibhasha_Tapped(object sender, EventArgs e)
        {
            // Uses the same chart gate, but passes 7 for the Grah Paribhasha tile.
            if (clsAstroCalc.pp == null)
            {                
                blnOpen = false;
                if (popup == null || Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any(x => x == popup) == false)
                {
                    
                    popup = new PopupBD(7);
                    await chkPopResult();
                }
            }
            else
            {
                Navigation.PushAsync(new Pages.LalKitab.pgGrahParibhasha());
            }
        }

        /// <summary>
        /// Expects res to be a JSON object with CountryDetails, CountryCorr, PlaceCorr, ZoneCorr
        /// and decKey string values. The dictionary indexer throws KeyNotFoundException if any key
        /// is missing, and lists assigned before that point keep their new values.
        /// </summary>
        private void loadWt(string res)
        {
            dynamic dt = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, string>>(res);
            clsWartime.lstCountryDetails = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.List<Gen_Classes.Country_Details>>(dt["CountryDetails"]);
            clsWartime.lstcorr = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.List<Gen_Classes.Correction>>(dt["CountryCorr"]);
            clsWartime.lstCountryPlaceCorrection = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.List<Gen_Classes.Country_Places_Correction>>(dt["PlaceCorr"]);
            clsWartime.lstCountryZoneCorrection = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.List<Gen_Classes.Country_zoneCorrection>>(dt["ZoneCorr"]);
            // decKey is stored as received, without a second parse, unlike the four list values.
            clsWartime.DecryptKey = dt["decKey"];
        }
    }
}
