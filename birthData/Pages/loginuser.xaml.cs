/*
 * Login page that checks that both email and password are filled in, posts a JSON user-details
 * object carrying device and app information to the login endpoint, and reads the text reply.
 * Known error phrases in the reply show a toast and stop the attempt. Any other reply is
 * deserialized: its token, user id and session id are copied into the shared clsGen state, a
 * per-user folder is created, the raw reply is stored under "LoginCredential", and then navigation
 * follows the popup flag. The page also toggles password visibility and opens a forgot-password
 * panel that reuses an OTP saved within the last 30 minutes.
 */
using birthData.Gen_Classes;
using birthData.Interfaces;
using birthData.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class loginuser : ContentPage
    {
        /// <summary>
        /// Set only by the first constructor. When true, a successful login pops this page off the
        /// stack instead of replacing the app's main page; the prefill constructor leaves it false.
        /// </summary>
        bool blnpopup;
        public loginuser(bool popup=false)
        {
            InitializeComponent();

            blnpopup = popup;

            
        }

        /// <summary>
        /// Only fills in the fields; the user still has to tap login.
        /// </summary>
        public loginuser(clsUserDetails userdet)
        {
            InitializeComponent();

            entEmail.Text = userdet.Email;
            entPassword.Text = userdet.password;
          
        }

        /// <summary>
        /// The 200 ms delay lets the spinner appear before the login post, which is not awaited and
        /// runs on this same thread.
        /// </summary>
        async Task startindicator()
        {
            activity.IsRunning = true;
            activity.IsEnabled = true;
            activity.IsVisible = true;
            await Task.Delay(200);

        }
        /// <summary>
        /// Called on every exit path of the login handler once the spinner has been started.
        /// </summary>
        void stopindicator()
        {
            activity.IsEnabled = false;
            activity.IsVisible = false;
            activity.IsRunning = false;
        }

        async void btnlogin_Clicked(object sender, EventArgs e)
        {

            // If either field is empty, the tap does nothing and shows no message.
            if (!string.IsNullOrEmpty(entEmail.Text) && !string.IsNullOrEmpty(entPassword.Text) )
            {

                await startindicator();

                clsUserDetails objdetails = new clsUserDetails();

                objdetails.password = entPassword.Text;
                objdetails.Email = entEmail.Text;
                DateTime now = System.DateTime.Now;
                objdetails.AppVersion = VersionTracking.CurrentVersion;
                objdetails.device_name = DeviceInfo.Name;
                objdetails.appkey = @"YOUR_APP_KEY";
                // Rebuilds the current time without its sub-second part, so 10:15:30.742 is sent
                // as 10:15:30.
                objdetails.logindate = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second); 
                objdetails.device_id = DependencyService.Get<IServiceIMEI>().getImei();
                string webResponse = clsApi.webResponsePost(JsonConvert.SerializeObject(objdetails), "https://api.birthrecords.example/loginregister/login?makelogEntry=true");

                if (String.IsNullOrEmpty(webResponse))
                {
                    DependencyService.Get<IToastMessage>().Show("Unable to Login");
                    stopindicator();
                    return;
                }
                else
                {
                    // Checks are plain substring tests on the raw reply and run in this order, so
                    // a reply containing both "Login Failed" and "User Blocked" shows only "Login
                    // Failed".
                    if (webResponse.Contains("Login Failed") || webResponse.Contains("Time Out") || webResponse.Contains("Signing"))
                    {
                        DependencyService.Get<IToastMessage>().Show("Login Failed");
                        stopindicator();
                        return;
                    }
                    if (webResponse.Contains("User Blocked"))
                    {
                        DependencyService.Get<IToastMessage>().Show("User Blocked");
                        stopindicator();
                        return;
                    }
                    if (webResponse.Contains("Device Blocked"))
                    {
                        DependencyService.Get<IToastMessage>().Show("Device Blocked");
                        stopindicator();
                        return;
                    }
                    if (webResponse.Contains("Credentials"))
                    {
                        DependencyService.Get<IToastMessage>().Show("Invalid Userid or Password");
                        stopindicator();
                        return;
                    }
                    
                    // The old credential is cleared before parsing, so a reply that fails to
                    // deserialize leaves no saved login behind.
                    Preferences.Remove("LoginCredential");

                    try
                    {

                        // json to object
                        clsUserDetails userDetails = JsonConvert.DeserializeObject<clsUserDetails>(webResponse);

                        // These static fields are the session state that other pages read after
                        // login.
                        clsGen.Token = userDetails.Token;
                        clsGen.userid = userDetails.Userid;
                        clsGen.sessionid = userDetails.sessionid;

                        clsAPIbirthdatamethods.createUserBirthDataFolder(userDetails.Userid);

                        // The raw reply is saved only after deserializing and folder creation have
                        // both succeeded.
                        Preferences.Set("LoginCredential", webResponse);

                        clsGen.isUserLogin = true;

                        
                        

                        stopindicator();

                        if (!blnpopup)
                        {
                            (Application.Current as App).MainPage = new NavigationPage(new HomePage());

                        }
                        else
                        {
                            Navigation.PopAsync();
                          
                        }
                        
                    }
                    catch (Exception)
                    {
                        stopindicator();
                        DependencyService.Get<IToastMessage>().Show("Login Failed");
                    }



                }
            }
        }

        /// <summary>
        /// Returning false lets the platform's default back handling go ahead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        async void btnregister_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Pages.registeruser());
        }

       

        private void eyeshowhide_Tapped(object sender, EventArgs e)
        {
          
            // An icon source containing "eyeshow" means the password is currently visible, so a
            // tap hides it, and the reverse.
            if (eyeicon.Source.ToString().Contains("eyeshow"))
            {
                eyeicon.Source = "eyehide.png";
                entPassword.IsPassword = true;
            }
            else
            {
                eyeicon.Source = "eyeshow.png";
                entPassword.IsPassword = false;
            }
            // The null check stops an exception on an empty entry; otherwise the cursor is moved
            // to the end of the text.
            if (entPassword.Text != null) 
            {
                entPassword.CursorPosition = entPassword.Text.Length;
            }
           

        }

        private void forgetPass_Tapped(object sender, EventArgs e)
        {


            if (Preferences.ContainsKey("OtpTime"))
            {
                DateTime otptime = Convert.ToDateTime(Preferences.Get("OtpTime", ""));

                // Convert.ToInt32 rounds the elapsed minutes, so 29.6 minutes becomes 30 and the
                // saved OTP counts as expired, while 12 minutes restores it.
                int totalMinuteElapsed = Convert.ToInt32((DateTime.Now - otptime).TotalMinutes);

                if (totalMinuteElapsed < 30)
                {
                    clsSMTP.otp = Convert.ToInt32(Preferences.Get("otp", ""));
                    // Setting the layout to 1 shows the panel at its OTP stage; otherwise the
                    // panel opens in its default state.
                    forgerpassView.visiblelayout = 1;
                }
                else
                {
                    Preferences.Remove("OtpTime");
                    Preferences.Remove("otp");
                }
            }

            forgerpassView.IsVisible = true;

        }
    }
}
