/*
 * Chooses the first page at start-up from the stored login, the NetConnected flag that
 * clsConnectivity keeps in clsGen, and the server replies. With a stored login, it creates the
 * user's folder and, when offline, opens HomePage at once. When online, it re-posts the login with
 * device name, time and device id. A JSON object in reply refreshes session id, token and user id
 * in clsGen before HomePage opens, while other replies lead to the login page. Without a stored
 * login, CheckTimePeriod decides between guest use of HomePage and the login page.
 */
using birthData.Gen_Classes;
using birthData.Interfaces;
using birthData.Models;
using birthData.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData
{
    public partial class App : Application
    {
        public static int ScreenHeight;
        public static int ScreenWidth;
        public static bool blnAppExpried;

        public App()
        {
            // The flags have to be set before InitializeComponent so that XAML using these
            // experimental controls can create them.
            Device.SetFlags(new string[] { "Expander_Experimental", "RadioButton_Experimental", "SwipeView_Experimental", "Shapes_Experimental" });
            InitializeComponent();
            // A null result means there is no saved login and sends control to the trial check in
            // the else branch.
            clsUserDetails userlogin = clsGen.getLoginCredential();
            if (userlogin != null)
            {

                // Runs before the network test, so the folder exists on the offline path too.
                clsAPIbirthdatamethods.createUserBirthDataFolder(userlogin.Userid);
                if (!clsGen.NetConnected)
                {
                    // Offline, the session id and token in clsGen are not refreshed and
                    // isUserLogin is left as it was.
                    MainPage = new NavigationPage(new HomePage());
                }
                else
                {
                    DateTime currentdt = DateTime.Now;

                    userlogin.device_name = DeviceInfo.Name;
                    // Rebuilt from its parts to drop fractions of a second: 10:15:30.742 becomes
                    // 10:15:30.
                    userlogin.logindate = new DateTime(currentdt.Year, currentdt.Month, currentdt.Day, currentdt.Hour, currentdt.Minute, currentdt.Second);
                    userlogin.device_id = DependencyService.Get<IServiceIMEI>().getImei();
                    string dp = clsApi.webResponsePost(Newtonsoft.Json.JsonConvert.SerializeObject(userlogin), clsApi.rootUrl_bd + clsApi.loginCheck);
                    // webResponsePost reports transport failures as text starting with
                    // "Exception", so only a reply starting with "{" is treated as user details.
                    if (dp.StartsWith("{"))
                    {
                        
                        try
                        {
                           
                            // The server's copy replaces the stored one, and its values are what
                            // clsGen carries for later calls.
                            userlogin = Newtonsoft.Json.JsonConvert.DeserializeObject<clsUserDetails>(dp);
                            
                            clsGen.sessionid = userlogin.sessionid;
                            clsGen.Token = userlogin.Token;
                            clsGen.userid = userlogin.Userid;
                            clsGen.isUserLogin = true;
                            MainPage = new NavigationPage(new HomePage());
                        }
                        catch (Exception ex)
                        {
                            // A reply that fails to parse shows the login page but, unlike the
                            // else branch, keeps the stored preferences.
                            MainPage = new NavigationPage(new loginuser(false));
                        }
                    }
                    else
                    {
                        // Clears every key in the default preferences, not only the login values.
                        Preferences.Clear();
                        MainPage = new NavigationPage(new loginuser(false));
                    }
                }
            }
            else
            {

                // Waits on Result, so the page is chosen only after the trial request has
                // finished.
                bool result = CheckTimePeriod().Result;
                if (result == false)
                {
                    MainPage = new NavigationPage(new loginuser(false));
                    
                }
                else
                {
                    clsGen.isUserLogin = false;
                    MainPage = new NavigationPage(new HomePage());
                }

            }
        }
        /// <summary>
        /// Returns True if the device may still use the trial mode
        /// </summary>
        /// <returns></returns>
        private async Task<bool> CheckTimePeriod()
        {
            DateTime currentdt = DateTime.Now;
            // Sends the device id, app key, current time to the second and app version; the reply
            // is matched on fixed phrases before any parsing.
            string dp = clsApi.webResponsePost(Newtonsoft.Json.JsonConvert.SerializeObject(new clsUserDetails() { device_id = DependencyService.Get<IServiceIMEI>().getImei(), appkey = "YOUR_APP_KEY", logindate = new DateTime(currentdt.Year, currentdt.Month, currentdt.Day, currentdt.Hour, currentdt.Minute, currentdt.Second), AppVersion= VersionTracking.CurrentVersion }), "http://api.horoscope-service.example/loginregister/TrialMode");
            
            if (dp.Contains("Device Blocked"))
            {
                await Application.Current.MainPage.DisplayAlert(clsGen.appname, "Device Blocked", "Exit");
                System.Environment.Exit(0);
                return false;
            }
            else if (dp.Contains("Login Mandatory"))
            {
                return false;

            }
            else
            {
                try
                {
                    clsUserDetails cls = Newtonsoft.Json.JsonConvert.DeserializeObject<clsUserDetails>(dp);
                    // The trial runs seven days from startdate: starting on day 1 at 09:00 and
                    // checked on day 3 at 21:00, 4.5 days remain and the int cast prints "4 Days
                    // Remaining".
                    if (cls.startdate.AddDays(7) > DateTime.Now)
                    {
                        clsGen.daysRemaining = ((int)cls.startdate.AddDays(7).Subtract(DateTime.Now).TotalDays).ToString() + " Days Remaining";
                    }
                    // True is returned whenever the reply parses, whether or not the seven days
                    // have passed; only daysRemaining depends on the date test.
                    return true;
                }
                catch
                {
                    // An unparseable reply counts as no trial and leads to the login page.
                    return false;
                }
            }
        }
        protected override async void OnStart()
        {
        }

        protected override void OnSleep()
        {
          
        }

        protected override void OnResume()
        {
        }
    }
}
