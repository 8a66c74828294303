/*
 * Shows and edits the signed-in user's profile using a login record that is read from the
 * "LoginCredential" preference when the page is built. That in-memory record is shared by every
 * handler: OnAppearing shows its name, email and phone, and the password change edits it, posts
 * it, and writes it back to preferences on success. The other handlers toggle icons and password
 * visibility, log out by deleting the stored record, or go to the home page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using birthData.Interfaces;
using birthData.Models;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class userProfile : ContentPage
    {
        /// <summary>
        /// Deserialized once in the constructor. The password handler changes it and saves it back,
        /// so the page reflects this copy rather than re-reading preferences.
        /// </summary>
        private clsUserDetails logindetails;

        public userProfile()
        {
            InitializeComponent();

            logindetails = JsonConvert.DeserializeObject<clsUserDetails>(Preferences.Get("LoginCredential", "").ToString());
         
        }

        protected override void OnAppearing()
        {
            useremail.Text = logindetails.Email;
            usermob.Text = logindetails.Phone;
            username.Text = logindetails.Name;
        }

        /// <summary>
        /// This only swaps the arrow image, choosing it from expChangePassword.IsExpanded as it
        /// reads at the moment of the tap.
        /// </summary>
        private void changedPassword_Tapped(object sender, EventArgs e)
        {
            if (expChangePassword.IsExpanded)
            {
                imgchangePass.Source = "dropup.png";
            }
            else
            {
                imgchangePass.Source = "dropdown.png";
            }
        }

        private void eyeshowhide_Tapped(object sender, EventArgs e)
        {
            if (!entpassword.IsPassword)
            {
                eyeicon.Source = "eyehide.png";
                entpassword.IsPassword = true;
            }
            else
            {
                eyeicon.Source = "eyeshow.png";
                entpassword.IsPassword = false;
            }
            // Moves the caret after the last character. This is skipped when the field has never
            // held text, since Text is then null.
            if (entpassword.Text != null)
                entpassword.CursorPosition = entpassword.Text.Length;
        }

        private async void stkLogout_Tapped(object sender, EventArgs e)
        {
            if (await DisplayAlert("Kundli Chakra Lite", "Ara You Sure You want to Logout?", "Ok", "Cancel"))
            {
                // The record is removed before the login page opens, so a later userProfile
                // constructor finds only the empty default.
                Preferences.Remove("LoginCredential");
                await Navigation.PushModalAsync(new loginuser(false));
            }
        }

        private async Task startindicator()
        {
            activity.IsRunning = true;
            activity.IsEnabled = true;
            activity.IsVisible = true;
            // The short delay yields to the UI loop so the indicator can show before the save goes
            // on.
            await Task.Delay(200);
        }

        private void stopindicator()
        {
            activity.IsEnabled = false;
            activity.IsVisible = false;
            activity.IsRunning = false;
        }

        private async void saveNewPassword_Clicked(object sender, EventArgs e)
        {
            // The checks run in order and stop at the first failure. For example, current "a1",
            // new "a1" passes the first check and fails the second.
            if (entpassword.Text != logindetails.password)
            {
                await DisplayAlert("Kundli Chakra Lite", "Current Password Does not match", "Ok");
                return;
            }

            if (entpassword.Text == entNewpassword.Text)
            {
                await DisplayAlert("Kundli Chakra Lite", "Current Password and New Password Must be different  ", "Ok");
                return;
            }

            if (entNewpassword.Text != entCnfrmpassword.Text)
            {
                await DisplayAlert("Kundli Chakra Lite", "New Password and Confirm Password Does not match", "Ok");
                return;
            }

            await startindicator();
            // Set before posting because the whole record is serialized as the request body.
            logindetails.password = entNewpassword.Text;
            var result = clsApi.webResponsePost(JsonConvert.SerializeObject(logindetails), "https://api.service.example/loginregister/changepass");
            stopindicator();
            // Only the exact reply "Successfull" counts as success. Any other reply leaves
            // preferences as they were.
            if (result.Equals("Successfull"))
            {
                Preferences.Set("LoginCredential", JsonConvert.SerializeObject(logindetails));
                DependencyService.Get<IToastMessage>().Show("Password Changed Successfully");
            }
            else
                // The current password, checked above, stays in use.
                logindetails.password = entpassword.Text;
           
        }
        private void imgHome_Tapped(object sender, EventArgs e)
        {
            // Replaces the root page instead of pushing one, so this page is not left on a back
            // stack.
            Application.Current.MainPage = new NavigationPage(new HomePage());
        }
    }
}
