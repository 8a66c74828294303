using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using birthData.Gen_Classes;
using birthData.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace birthData.Tests
{
    /// <summary>The start path, the home page and the account jobs, against the backend stand-in.</summary>
    public class AccountTests
    {
        static HomePage SignedInHome(out string email)
        {
            AppHost.Init();
            email = StandIn.NewUser();
            Preferences.Set("LoginCredential", StandIn.Login(email));
            AppHost.Load(() => new App());
            Ui.Until(() => Screen.Current.TopPage is HomePage, "the home page");
            var home = (HomePage)AppHost.Top;
            AppHost.FirstAppearanceDone(home);
            return home;
        }

        [Fact]
        public void StoredLoginIsRecheckedThenTheHomePageShowsTheUser()
        {
            var home = SignedInHome(out string email);

            // Both statics are already set by the time the home page is on top.
            Assert.True(clsGen.isUserLogin);
            Assert.False(string.IsNullOrEmpty(clsGen.sessionid));
            // The user panel fills in after the page shows, so this waits rather than asserting at
            // once.
            Ui.Until(() => Ui.Find<Label>(home, "email").Text == email, "the user panel");
            // The name that StandIn.NewUser's accounts carry.
            Assert.Equal("Asha Rao", Ui.Find<Label>(home, "usrname").Text);
            // The stored password and the device's details went over https, as did the home page's loads.
            Assert.Empty(AppHost.PlainHttp());
        }

        [Fact]
        public void ARefusedRecheckClearsPreferencesAndShowsLogin()
        {
            AppHost.Init();
            string email = StandIn.NewUser();
            // Swapping out secret1, the password StandIn.NewUser sets (the login test below signs
            // in with it), makes the recheck of the stored credential fail.
            Preferences.Set("LoginCredential", StandIn.Login(email).Replace("secret1", "changed"));
            // A cached entry that the refusal must wipe along with the rest of Preferences.
            Preferences.Set("HeaderFooter", "{}");

            AppHost.Load(() => new App());

            // Checked straight after Load with no Ui.Until, so the refused recheck has already
            // shown the login page by the time Load returns.
            Assert.IsType<loginuser>(AppHost.Top);
            Assert.False(Preferences.ContainsKey("HeaderFooter"));
        }

        [Fact]
        public void HomePageFirstAppearanceLoadsTablesAndLanguagesAndChecksTheStore()
        {
            var home = SignedInHome(out _);

            // The first appearance starts three loads that finish on their own time: the records
            // file, the language list and the war-time decryption key.
            Ui.Until(() => File.Exists(clsAPIbirthdatamethods.birthdatafile) && clsLanguage.languagelst.Count > 0 && clsWartime.DecryptKey != null, "records, languages and war-time tables");
            Assert.Contains(AppHost.Alerts(), a => a.Message.Contains(" app is provided free"));
            Assert.DoesNotContain(AppHost.Alerts(), a => a.Title == "Update Available");

            var picker = Ui.Find<Picker>(home, "pkrLang");
            // Choosing the second language retitles the horoscope label, with the language in
            // brackets.
            Ui.Run(() => picker.SelectedIndex = 1);
            Assert.Equal("Horoscope (Hindi)", Ui.Find<Label>(home, "lblhoro").Text);

            // An older store version with more parts ("0.9.9" against "1.0") asks for no update.
            StandIn.Post("https://play.google.com/standin/storeversion?version=0.9.9", "");
            // Disappearing then Appearing makes the page run its appearance work again, including
            // the store check.
            Ui.Run(() => { home.SendDisappearing(); home.SendAppearing(); });
            Assert.DoesNotContain(AppHost.Alerts(), a => a.Title == "Update Available");

            // 9.9 beats 1.0 on the first part (9 > 1), so this time the update prompt comes.
            StandIn.Post("https://play.google.com/standin/storeversion?version=9.9", "");
            try
            {
                Ui.Run(() => { home.SendDisappearing(); home.SendAppearing(); });
                Ui.Until(() => AppHost.Alerts().Any(a => a.Title == "Update Available"), "the update prompt");
                Assert.Contains(Screen.Current.OpenedUris, u => u.Host == "play.google.com");
            }
            finally
            {
                StandIn.Post("https://play.google.com/standin/storeversion?version=" + AppInfo.VersionString, "");
            }
        }

        [Fact]
        public void OfflineStartAsksToContinueAndBackNeedsTwoPresses()
        {
            AppHost.Init();
            // Set before clsConnectivity is built and HomePage appears, so both start out offline.
            Connectivity.NetworkAccess = NetworkAccess.None;
            Ui.Run(() => new clsConnectivity());
            var home = Ui.Run(() => new HomePage());
            // A bare Application holding the home page, which skips App's login and recheck path.
            AppHost.Load(() => new Xamarin.Forms.Application { MainPage = new NavigationPage(home) });

            Ui.Until(() => AppHost.Alerts().Any(a => a.Message.StartsWith("You are currently in offline mode")), "the offline prompt");
            Assert.True(Ui.Toasted("No Internet Connection"));
            // True means the page takes the first back press instead of closing the app, and it
            // asks for a second press.
            Assert.True(Ui.Run(() => home.SendBackButtonPressed()));
            Assert.True(Ui.Toasted("Press Again to Exit"));
        }

        [Fact]
        public void LoginRefusesWrongPasswordAndUnknownUserThenSignsIn()
        {
            AppHost.Init();
            string email = StandIn.NewUser();
            AppHost.Load(() => new App());
            var login = (loginuser)AppHost.Top;

            Ui.Type(login, "entEmail", email);
            Ui.Type(login, "entPassword", "wrong");
            Ui.Tap(login, "btnlogin");
            Ui.Until(() => Ui.Toasted("Invalid Userid or Password"), "the wrong-password toast");

            // Only the email changes. The password field still holds "wrong", and an unknown user
            // gets a toast of its own.
            Ui.Type(login, "entEmail", "nobody@mail.example");
            Ui.Tap(login, "btnlogin");
            Ui.Until(() => Ui.Toasted("Login Failed"), "the unknown-user toast");

            Ui.Type(login, "entEmail", email);
            Ui.Type(login, "entPassword", "secret1");
            Ui.Tap(login, "btnlogin");
            Ui.Until(() => Screen.Current.TopPage is HomePage, "the home page");
            // The stored credential now holds this email, and a session token has been set.
            Assert.Equal(email, clsGen.getLoginCredential().Email);
            Assert.False(string.IsNullOrEmpty(clsGen.Token));
            Assert.True(clsGen.isUserLogin);
            Assert.Empty(AppHost.PlainHttp());
        }

        [Fact]
        public void RegisterThenLogInWithTheNewAccount()
        {
            AppHost.Init();
            AppHost.Load(() => new App());
            var login = (loginuser)AppHost.Top;
            Ui.Tap(login, "btnregister");
            Ui.Until(() => Screen.Current.TopPage is registeruser, "the register page");
            var register = (registeruser)AppHost.Top;
            // Eight hex digits of a new Guid give each run an address that is not yet registered.
            string email = "r" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@mail.example";

            Ui.Type(register, "entName", "Ravi Kumar");
            Ui.Type(register, "entEmail", email);
            Ui.Type(register, "entPhone", "9000000001");
            Ui.Type(register, "entPassword", "pass123");
            // Differs from pass123 by one character, to trip the password check.
            Ui.Type(register, "entConfirmPassword", "pass124");
            Ui.Tap(register, "btnRegister");
            Ui.Until(() => Ui.Toasted("Password and Confirm Password Should be Same"), "the password check");

            Ui.Type(register, "entConfirmPassword", "pass123");
            Ui.Tap(register, "btnRegister");
            // Registering returns to a login page with the new account filled in, so login is
            // tapped without typing anything.
            Ui.Until(() => Screen.Current.TopPage is loginuser, "the filled login page");
            Ui.Tap(AppHost.Top, "btnlogin");
            Ui.Until(() => Screen.Current.TopPage is HomePage, "the home page");
            // The name and phone from the form come back in the credential stored at login.
            Assert.Equal("Ravi Kumar", clsGen.getLoginCredential().Name);
            Assert.Equal("9000000001", clsGen.getLoginCredential().Phone);
        }

        [Fact]
        public void ForgotPasswordMailsAnOtpAndTheNewPasswordLogsIn()
        {
            AppHost.Init();
            string email = StandIn.NewUser();
            AppHost.Load(() => new App());
            var login = (loginuser)AppHost.Top;
            var forgot = Ui.Find<ForgetPassword>(login, "forgerpassView");
            string mailFolder = Path.Combine(Environment.GetEnvironmentVariable("STANDIN_DATA"), "mail");
            int mailsBefore = Directory.Exists(mailFolder) ? Directory.GetFiles(mailFolder).Length : 0;

            Ui.Type(forgot, "entEmail", "nobody@mail.example");
            Ui.Tap(forgot, "sendotp");
            Ui.Until(() => AppHost.Alerts().Any(a => a.Message == "User Not Register"), "the unknown-user alert");

            Ui.Type(forgot, "entEmail", email);
            Ui.Tap(forgot, "sendotp");
            Ui.Until(() => Ui.Toasted("OTP Sent Successfully"), "the OTP mail");
            // Takes the files past the earlier count, in name order. Single fails unless exactly
            // one of them contains this user's email.
            var mail = Directory.GetFiles(mailFolder).OrderBy(f => f).Skip(mailsBefore).Select(File.ReadAllText).Single(m => m.Contains(email));
            // The OTP is the run of digits after "password is" in the mail text.
            string otp = Regex.Match(mail, @"password is (\d+)").Groups[1].Value;

            Ui.Type(forgot, "entryOtp", otp);
            Ui.Tap(forgot, "btnVerifyCode");
            Ui.Until(() => Screen.Current.TopPage is SetNewPassword, "the new-password page");
            var setNew = (SetNewPassword)AppHost.Top;
            // Submitting with both fields still empty gets the mismatch alert.
            Ui.Tap(setNew, "btnSubmit");
            Ui.Until(() => AppHost.Alerts().Any(a => a.Message == "New Password and Confirm Password Should be Same"), "the empty-password refusal");

            Ui.Type(setNew, "NewPassword", "fresh99");
            Ui.Type(setNew, "ConfirmPassword", "fresh99");
            Ui.Tap(setNew, "btnSubmit");
            Ui.Until(() => Ui.Toasted("Password Changed Successfully"), "the password change");
            Assert.StartsWith("{", StandIn.Login(email, "fresh99"));

            // The login page shown over the first one logs in, and the user sees the home page.
            var again = Assert.IsType<loginuser>(AppHost.Top);
            Ui.Type(again, "entEmail", email);
            Ui.Type(again, "entPassword", "fresh99");
            Ui.Tap(again, "btnlogin");
            Ui.Until(() => Screen.Current.TopPage is HomePage, "the home page");
            Assert.Empty(AppHost.PlainHttp());
        }

        [Fact]
        public void ProfileChangesThePasswordAndTheNextChangeStartsFromIt()
        {
            SignedInHome(out string email);
            // The second round's current password is the first round's new one, so it passes only
            // if the first change was kept.
            foreach (var (current, next) in new[] { ("secret1", "fresh22"), ("fresh22", "fresh33") })
            {
                // The profile opens anew each time, from the stored credential.
                var profile = Ui.Run(() => new userProfile());
                Ui.Run(() => Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(profile));
                // Toasts pile up over the test, so each round waits for one more success toast
                // than it saw before.
                int changed = Changes();
                Ui.Type(profile, "entpassword", current);
                Ui.Type(profile, "entNewpassword", next);
                Ui.Type(profile, "entCnfrmpassword", next);
                Ui.TapText(profile, "SAVE");
                Ui.Until(() => Changes() == changed + 1, "the change to " + next);
            }
            Assert.StartsWith("{", StandIn.Login(email, "fresh33"));
            Assert.Empty(AppHost.PlainHttp());

            static int Changes()
            {
                // Counts under a lock on the shared Shown list.
                lock (Android.Widget.Toast.Shown) return Android.Widget.Toast.Shown.Count(t => t == "Password Changed Successfully");
            }
        }

        [Fact]
        public void LogoutClearsTheCredentialAndOffersLogin()
        {
            var home = SignedInHome(out _);
            var button = Ui.Find<Button>(home, "btnLogout");
            // Waits until the first-run load is done, shown by the Logout caption and the records
            // file, before logging out.
            Ui.Until(() => button.Text == "Logout" && File.Exists(clsAPIbirthdatamethods.birthdatafile), "the first-run load");

            Ui.Tap(button);

            Ui.Until(() => clsGen.getLoginCredential() == null, "the logout");
            Assert.False(clsGen.isUserLogin);
            // Logout resets the records-folders path to the empty string.
            Assert.Equal("", clsAPIbirthdatamethods.birthdatafoldersfile);
            Ui.Until(() => button.Text == "Login", "the Login caption");
        }

        [Fact]
        public void SendMessageOpensTheTermsChecksItsFieldsThenSends()
        {
            SignedInHome(out _);
            var page = Ui.Run(() => new SendMessage());
            Ui.Run(() => Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(page));
            Ui.Until(() => Screen.Current.TopPage == page, "the send-message page");
            // The Send button has no name to find it by, so it is looked up by its caption.
            var send = FindSend(page);
            Ui.TapText(page, "terms and conditions");
            Ui.Until(() => Screen.Current.TopPage is DisplayWebView, "the terms page");
            var terms = (DisplayWebView)AppHost.Top;
            Assert.Equal("Terms And Condition", terms.Title);
            Assert.Equal("https://astro-site.example/terms", ((UrlWebViewSource)Ui.Find<WebView>(terms, "webView").Source).Url);
            // Popping the terms page must land back on the message page, not on the home page.
            Ui.Run(() => terms.Navigation.PopAsync());
            Ui.Until(() => Screen.Current.TopPage == page, "back on the message");

            Ui.Tap(send);
            // No wait is needed here: the unticked terms are refused at once with a toast.
            Assert.True(Ui.Toasted("Please Check Terms and Condition"));

            Ui.Run(() => Ui.Find<CheckBox>(page, "chktandc").IsChecked = true);
            Ui.Type(page, "entemail", "not-an-email");
            Ui.Tap(send);
            // With the terms now ticked, the malformed address is the next field refused.
            Assert.True(Ui.Toasted("Enter a Valid Email Id"));

            Ui.Type(page, "entemail", "asha@mail.example");
            Ui.Type(page, "edtmsg", "When is a good time to travel?");
            Ui.Tap(send);
            Ui.Until(() => Ui.Toasted("Message Send Successfully"), "the send");
            // After a successful send, the page closes back to the home page.
            Ui.Until(() => Screen.Current.TopPage is HomePage, "back on the home page");
        }

        /// <summary>
        /// Finds the first button captioned Send anywhere under the page. First throws if there is
        /// none.
        /// </summary>
        static Button FindSend(Page page) => Ui.Descendants(page).OfType<Button>().First(b => b.Text == "Send");
    }
}
