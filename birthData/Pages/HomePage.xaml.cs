/*
 * Drives the app's landing screen: each time it appears it refreshes the login panel and, on the
 * first appearance only, runs the startup loading work on a background thread. After that it
 * reopens the birth-data popup if the last one closed without being confirmed, and checks the
 * store for a newer version. The tap handlers mostly push feature pages. The horoscope and SPS
 * entries first collect birth data through a shared PopupBD, which chkPopResult awaits. The fields
 * appear, blnOpen and popup carry state between appearances, and the logout handlers clear
 * preferences and storage paths and then call OnAppearing again to rebuild the screen.
 */
using birthData.AstroClasses;
using birthData.ContentViews;
using birthData.Gen_Classes;
using birthData.Models;
using birthData.Pages.Numerology;
using birthData.Popups;
using FFImageLoading.Forms;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        public HomePage()
        {
            InitializeComponent();
            // RaiseChild moves outperpanel to the end of innergrid's children, so it draws above
            // the other views in the same grid cells.
            innergrid.RaiseChild(outperpanel);
        }

        /// <summary>
        /// This instance is used only for the loadLangaugeAsync calls; every label lookup goes
        /// through the static getLanguageString.
        /// </summary>
        clsLanguage lang = new clsLanguage();
        /// <summary>
        /// Each label gets the translation for an English key. Composite captions join two lookups
        /// with a space, so lblvastuplot becomes the "Vastu" text, a space, then the "Plot" text.
        /// lblpred, lblhoroPred and lblLalkitab all use the "Predictions" key.
        /// </summary>
        void LoadPgLanguage()
        {
            lblhoro.Text = clsLanguage.getLanguageString("Horoscope");
            lblmatch.Text = clsLanguage.getLanguageString("Match");
            lblsps.Text = clsLanguage.getLanguageString("SPS");
            lbltransitlagna.Text = clsLanguage.getLanguageString("Transit on Lagna");
            lblremedies.Text = clsLanguage.getLanguageString("Remedies");
            lblvastuplot.Text = clsLanguage.getLanguageString("Vastu") + " " + clsLanguage.getLanguageString("Plot");
            lblLoshu.Text = clsLanguage.getLanguageString("Lo-Shu");
            lblpred.Text = clsLanguage.getLanguageString("Predictions");
            lblhoroPred.Text = clsLanguage.getLanguageString("Predictions");
            lblaskQues.Text = clsLanguage.getLanguageString("Ask Question");
            lblSendMess.Text = clsLanguage.getLanguageString("Send Message");
            lbldmpred.Text = clsLanguage.getLanguageString("Daily & Monthly Prediction");
            lblpartner.Text = clsLanguage.getLanguageString("Partner/Love");
            lblhouseveh.Text = clsLanguage.getLanguageString("House,Phone,Vehicle");
            lblvastucomp.Text = clsLanguage.getLanguageString("Vastu") + " " + clsLanguage.getLanguageString("Compass");
            lblLoshumaching.Text = clsLanguage.getLanguageString("Lo-Shu") + " " + clsLanguage.getLanguageString("Matching");
            lblcontact.Text = clsLanguage.getLanguageString("Contact Us");
            lblabout.Text = clsLanguage.getLanguageString("About Us");
            lbldashaphal.Text = clsLanguage.getLanguageString("Dasha Phal");
            lblgrahphal.Text = clsLanguage.getLanguageString("Grah Phal");
            lblhousepred.Text = clsLanguage.getLanguageString("House Pred.");
            lbllang.Text = clsLanguage.getLanguageString("Language");
            lblnumero.Text = clsLanguage.getLanguageString("Numerology");
            lblmonthpred.Text = clsLanguage.getLanguageString("Monthly Pred.");
            lblyearlypred.Text = clsLanguage.getLanguageString("Yearly Pred.");
            btnLogout.Text = clsLanguage.getLanguageString("Logout");
            lblHora.Text = clsLanguage.getLanguageString("Hora");
            lblShare.Text = clsLanguage.getLanguageString("Share");
            lblDailyLagna.Text = clsLanguage.getLanguageString("Daily Lagna");
            lblMuhurta.Text = clsLanguage.getLanguageString("Muhurta");
            lblsarvarthsiddhi.Text = clsLanguage.getLanguageString("Sarvartha Siddhi");
            lblamratsiddhi.Text = clsLanguage.getLanguageString("Amrit Siddhi");
            lblHinduParv.Text = clsLanguage.getLanguageString("Hindu Parv");
            lblLalkitab.Text = clsLanguage.getLanguageString("Predictions");
            lbllalkitab.Text = clsLanguage.getLanguageString("Lal Kitab");
            lblLalkitabvershphal.Text = clsLanguage.getLanguageString("Varsh Phal");
            lblvastu.Text = clsLanguage.getLanguageString("Vastu");
            lblgrahpribhasha.Text = clsLanguage.getLanguageString("Grah Paribhasha");

        }
        /// <summary>
        /// Keeps the most recent birth-data popup across appearances, so OnAppearing can read the
        /// result of its PopupClosedTask after the user returns from another page.
        /// </summary>
        PopupBD popup;
        /// <summary>
        /// Set to true at the end of the background startup work, so the first-launch notice and
        /// the data loading are skipped on later appearances. btnLogout_Clicked_1 resets it to
        /// false.
        /// </summary>
        bool appear;
        /// <summary>
        /// Becomes true once a popup closes with "Ok". While it is true, OnAppearing does not push
        /// the popup again.
        /// </summary>
        bool blnOpen = false;
        /// <summary>
        /// Shows the spinner and then yields for 200 ms, which gives the UI a chance to render it
        /// before the heavier startup work begins.
        /// </summary>
        private async Task startindicator()
        {

            activity.IsRunning = true;
            activity.IsEnabled = true;
            activity.IsVisible = true;
            await Task.Delay(200);
        }
        private void stopindicator()
        {

            activity.IsEnabled = false;
            activity.IsVisible = false;
            activity.IsRunning = false;
        }
        /// <summary>
        /// The order matters: the counter and panel reset come first, then the prompts, then the
        /// user details, and only then the startup load, popup recovery, update check and spinner
        /// stop.
        /// </summary>
        protected override async void OnAppearing()
        {
            // Resetting the counter means the two-press exit in OnBackButtonPressed starts over
            // each time this page is shown again.
            backcount = 0;
            // The quick-access panel shows only when clsAstroCalc.pp holds data.
            Quickshow.IsVisible = clsAstroCalc.pp != null ? true : false;
            LoadApplicationSettings();
            if (!appear)
            {
                // The notice appears only on the first launch after install, and only before the
                // startup load has finished.
                if (VersionTracking.IsFirstLaunchEver)
                {
                    await DisplayAlert("Kundli Chakra Lite", "Kundli Chakra app is provided free for limited time, and we are working hard to bring most of the features for you. However we keep on updating with new features and release it for you, thus you should update with latest updates. Incase for any inconvenience caused, is regretted. We are soon coming up with many new features.\nYou can email or whatsapp your valuable feedback and suggestions to help us bring it up with many features and your better experience with us.", "OK");
                }

            }

            if (!clsGen.NetConnected)
            {
                // "Exit" kills the current process at once. "Continue" lets the page carry on
                // loading in offline mode.
                if (!await Application.Current.MainPage.DisplayAlert("Kundli Chakra Lite", "You are currently in offline mode, some features may not be available", "Continue", "Exit"))
                {
                    var cp = System.Diagnostics.Process.GetCurrentProcess();
                    cp.Kill();
                }
            }
            // When no credential is stored, the name field shows clsGen.daysRemaining instead of a
            // user name. The details panel is made visible in both cases.
            var user = clsGen.getLoginCredential();
            if (user != null)
            {
                usrname.Text = user.Name;
                email.Text = user.Email;
                userdetailsPanel.IsVisible = true;
            }
            else
            {
                usrname.Text = clsGen.daysRemaining;
                email.Text = "";
                userdetailsPanel.IsVisible = true;
            }

            try
            {

                if (!appear)
                {
                    await startindicator();
                    await Task.Run(new Action(async () =>
                    {
                        // Birth data is loaded only for a user with a non-empty Userid and only
                        // while the local birth-data file is absent, so later launches that
                        // already have the file skip the download.
                        if (user != null && !string.IsNullOrEmpty(user.Userid) && !File.Exists(clsAPIbirthdatamethods.birthdatafile))
                        {
                            clsAPIbirthdatamethods.loadDataInFirstRun(user);
                        }
                        // The "wt.txt" asset is read through the platform's IAppFiles service, and
                        // its text is handed to loadWt.
                        string content= DependencyService.Get<Interfaces.IAppFiles>().readassets("wt.txt");
                        loadWt(content);
                        lang.loadLangaugeAsync();
                        
                        getOnLoad();

                        appear = true;
                    }));


                }
            }

            catch (Exception e)
            {

            }
            finally
            {
                // This block runs whether or not the startup load threw. The button caption
                // follows the login flag.
                btnLogout.Text = clsGen.isUserLogin ? "Logout" : "Login";

                // The popup is pushed again only if it has already closed with "Open", "Save" or
                // "Place" and no "Ok" has been recorded yet. For example, after a "Save", coming
                // back to this page shows the same popup again. Any other result, or a popup that
                // is still open, changes nothing.
                if (!blnOpen)
                {
                    if (popup != null)
                    {
                        if (popup.PopupClosedTask.IsCompleted)
                        {
                            if (popup.PopupClosedTask.Result == "Open")
                            {
                                chkPopResult();
                            }
                            else if (popup.PopupClosedTask.Result == "Save")
                            {
                                chkPopResult();

                            }
                            else if (popup.PopupClosedTask.Result == "Place")
                            {
                                chkPopResult();

                            }
                        }
                    }
                }
                // checkUpdate is async void and is not awaited, so the spinner stops as soon as
                // the version request starts, not when it ends.
                checkUpdate();
                stopindicator();
            }
        }
        /// <summary>
        /// Compares the store's Android version with the installed one. If the store version is
        /// higher, it offers an update: "Update Now" opens the store listing, and "Exit" ends the
        /// process with Environment.Exit(0).
        /// </summary>
        private async void checkUpdate()
        {
            try
            {
                string serverv = clsApi.GetAndroidStoreAppVersion();
              

                string appv = VersionTracking.CurrentVersion;
                // Versions are compared part by part, so store "1.10" is newer than device "1.9".
                // Any exception here is swallowed and no prompt is shown.
                Version srnum = new Version(serverv);
                Version deviceversionnum = new Version(appv);
                bool status = true;
                if (srnum > deviceversionnum)
                {
                    status = false;

                }

                if (!status)
                {
                    if (await Application.Current.MainPage.DisplayAlert("Update Available", "Do you want to update??", "Update Now", "Exit"))
                    {
                        Xamarin.Forms.Device.OpenUri(new Uri("https://play.google.com/store/apps/details?id=com.elsato.kundliChakraLite2021"));
                    }
                    else
                    {
                        Environment.Exit(0);
                    }

                }

            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Pushes the current popup and waits for it to close. Only the result "Ok" sets blnOpen,
        /// and nothing here clears it, so callers reset blnOpen to false before calling. The
        /// returned value is blnOpen after the close.
        /// </summary>
        private async Task<bool> chkPopResult()
        {
            await PopupNavigation.Instance.PushAsync(popup);
            await popup.PopupClosedTask;

            if (popup.PopupClosedTask.Result == "Ok")
            {
                blnOpen = true;
            }
            return blnOpen;

        }


        private void Trasnit_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new TransitPage() { Title = "Transit on Lagna", blnopenDirect = true });
        }

        private async void SPS_Tapped(object sender, EventArgs e)
        {
            // With no chart data loaded, SPS first asks for birth data through popup mode 1.
            // Otherwise it goes straight to the SPS page.
            if (clsAstroCalc.pp == null)
            {
                blnOpen = false;
                // A new popup is created only when none exists or the previous one is no longer on
                // the popup stack, so repeated taps cannot stack duplicates.
                if (popup == null || PopupNavigation.Instance.PopupStack.Any(x => x == popup) == false)
                {
                    popup = new PopupBD(1);
                    await chkPopResult();
                }

            }
            else
            {
                Navigation.PushAsync(new kund() { Title = "SPS" });
            }

        }

        /// <summary>
        /// Horoscope always collects birth data through popup mode 0 and does not check whether
        /// chart data exists. chkPopResult is not awaited here, so the handler returns while the
        /// popup is still open.
        /// </summary>
        private async void horoscope_Tapped(object sender, EventArgs e)
        {
            await Task.Delay(50);
            blnOpen = false;
            if (popup == null || PopupNavigation.Instance.PopupStack.Any(x => x == popup) == false)
            {
                popup = new PopupBD(0);
                chkPopResult();
            }
        }

        private void Compass_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Compass());
        }

        private void Comingsoon_Tapped(object sender, EventArgs e)
        {
            DisplayAlert(clsGen.appname, "Coming Soon", "Ok");
        }

        private void matchmaking_Tapped(object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new matchMakingBD());

        }

        private void personaldetails_Tapped(object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new personaldet());
        }

        private void settings_Tapped(object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new settings());
        }

        private void aboutUs_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new AboutUs());
        }

        private void contactUs_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ContactUs());
        }

        public void Remeies_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new RemediesCategory());
        }

        public void VastuComp_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new CompassPlot());
        }

        private void rbtn0_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {

        }
        /// <summary>
        /// If a stored "DBupdateDate" exists, the server's update info is fetched and the two
        /// UpdateLanguagetime values are compared. A newer server time reloads languages in the
        /// background. Otherwise the cached "LanguageData" list is used if present, or the
        /// languages are loaded on this thread. With no stored date, a background reload runs.
        /// Parse errors leave the current language list unchanged.
        /// </summary>
        private void CheckDBUpdate()
        {
            if (Preferences.ContainsKey("DBupdateDate"))
            {
                string uplt = clsApi.PostApijson("gen/getupdateinfo", JsonConvert.SerializeObject(new clsValidateUser()), "https://api.astro-service.example/");
              
                try
                {
                    var deserializelatest = JsonConvert.DeserializeObject<UpdateInfo>(uplt);
                    var deserializeexist = JsonConvert.DeserializeObject<UpdateInfo>(Preferences.Get("DBupdateDate", ""));
                    if (deserializelatest.UpdateLanguagetime > deserializeexist.UpdateLanguagetime)
                    {
                        Task.Run(new Action(() => lang.loadLangaugeAsync()));
                    }
                    else if (clsGen.CheckPropertiesContains("LanguageData"))
                    {
                        var languages = Preferences.Get("LanguageData", "");
                        clsLanguage.languagelst = JsonConvert.DeserializeObject<List<Language>>(languages);
                    }
                    else
                    {
                        lang.loadLangaugeAsync();
                    }
                }
                catch (Exception e) { }

            }
            else
            {
                Task.Run(new Action(() => lang.loadLangaugeAsync()));
            }
        }

        /// <summary>
        /// Sets IsBusy and clears it again in finally, so the page is busy only for the moment the
        /// try block runs.
        /// </summary>
        private async void getOnLoad()
        {

            try
            {
                IsBusy = true;
            }
            catch (Exception e)
            {

            }
            finally
            {
                IsBusy = false;

            }


        }

        /// <summary>
        /// The tapped banner's ClassId is the identifier passed to DisplayWebView. The page is
        /// pushed on the MainPage's navigation stack, not this page's.
        /// </summary>
        private void imgbannerClick(object sender, EventArgs e)
        {
            var img = (ImageButton)sender;
            string id = img.ClassId.ToString();
            Application.Current.MainPage.Navigation.PushAsync(new DisplayWebView(id, "Web"));

        }

        /// <summary>
        /// Fetches the country list once and caches its JSON under "countries". Later calls do
        /// nothing while that key exists.
        /// </summary>
        async void loadCountries()
        {

            if (!Preferences.ContainsKey("countries"))
            {
                string countries = JsonConvert.SerializeObject(await clsApi.getCountryList());
                Preferences.Set("countries", countries);
            }

        }



        private void rbtn1_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {

        }

        /// <summary>
        /// For a logged-in user, this clears every preference, blanks the three storage paths and
        /// reruns OnAppearing. appear stays true here, so the startup load is not repeated. Without
        /// a login it replaces MainPage with the login page, so there is no page to go back to.
        /// </summary>
        private void btnLogout_Clicked(object sender, EventArgs e)
        {
            if (clsGen.isUserLogin)
            {
                Preferences.Clear();


                clsAPIbirthdatamethods.userdataFolder = "";
                clsAPIbirthdatamethods.offlineDataFolder = "";
                clsAPIbirthdatamethods.birthdatafoldersfile = "";
                OnAppearing();
            }
            else
            {
                Application.Current.MainPage = new loginuser(false);

            }

        }

        private void btnLogin_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new loginuser(false));
        }

        private void btnRegister_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new registeruser());
        }

        private async Task<bool> exitconfirmatin()
        {
            return await DisplayAlert(clsGen.appname, "Are you sure you want to Exit?", "Yes", "No");
        }
        /// <summary>
        /// Counts back presses toward the two-press exit. OnAppearing resets it to zero.
        /// </summary>
        int backcount = 0;
        protected override bool OnBackButtonPressed()
        {
            // Open popups take priority: all of them are closed and the press is consumed.
            // Otherwise the first press shows a toast and returns true, and the second press
            // (backcount 1) falls through to the default handling.
            if (PopupNavigation.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAllAsync();
                return true;
            }
            else
            {

                if (backcount== 1)
                {
                    return base.OnBackButtonPressed();
                }
                else
                {
                    DependencyService.Get<Interfaces.IToastMessage>().Show("Press Again to Exit");
                    backcount++;
                    return true;
                }
            }

        }

        /// <summary>
        /// Unlike btnLogout_Clicked, this also clears appear and clsGen.isUserLogin, so the
        /// following OnAppearing runs the startup load again and labels the button "Login". Without
        /// a login it pushes the login page instead of replacing MainPage.
        /// </summary>
        private void btnLogout_Clicked_1(object sender, EventArgs e)
        {
            if (clsGen.isUserLogin)
            {
                appear = false;
                Preferences.Clear();

                clsGen.isUserLogin = false;
                clsAPIbirthdatamethods.userdataFolder = "";
                clsAPIbirthdatamethods.offlineDataFolder = "";
                clsAPIbirthdatamethods.birthdatafoldersfile = "";
                OnAppearing();
            }
            else
            {
                Navigation.PushAsync(new loginuser(false));
            }

        }

        private void loshugrid_CLick(object sender, EventArgs e)
        {
            Navigation.PushAsync(new pgLoshuGrid() { directlyopen = true });
        }

        private void hosephone_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new pgMatchPartnerByVehHouseno());
        }
        private void partnerLove_TApped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new pgMatchPartnerBynameDate());
        }
        private async void predictions_Tapped(object sender, EventArgs e)
        {
            // The stored numerology data prefills the short input popup. Only the result "save"
            // applies the edits, and any other result leaves the stored data untouched.
            var numero = clsGen.getNumeroData();
            var numeroInput = new bdShortInput() { dd = numero.Date, mm = numero.Month, yy = numero.Year, name = numero.Name, gender = numero.gender };
            await PopupNavigation.Instance.PushAsync(numeroInput);
            var result = await numeroInput.PopupClosedTask;
            if (result == "save")
            {
                // The cached "Prediction" entry is removed so that the numerology pages do not
                // show results computed for the previous input.
                Application.Current.Properties.Remove("Prediction");
                numero.Name = numeroInput.name;
                numero.Date = numeroInput.dd;
                numero.Month = numeroInput.mm;
                numero.Year = numeroInput.yy;
                // Numerology needs only the date, so the time is fixed at midnight.
                numero.Hour = "0";
                numero.Minutes = "0";
                numero.Seconds = "0";
                // Gender is stored as a code: "Male" becomes "0", and any other value, such as
                // "Female", becomes "1".
                numero.gender = numeroInput.gender == "Male" ? "0" : "1";
                numero.MyAPIKey = clsApi.MyAPIKey;
                numero.blnUseChaldean = true;
                numero.blnYasVowel = false;
                // NumerologyTabPage is pushed only after the updated input is stored under
                // "NumerologyInput".
                Application.Current.Properties["NumerologyInput"] = numero;

                Navigation.PushAsync(new NumerologyTabPage());
            }
        }
    }
}
