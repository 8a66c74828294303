/*
 * Lets a user set a new password for an email the caller supplies. The page checks that both
 * password fields match, posts the email and new password as JSON to the change-password endpoint,
 * and on a successful reply shows a toast and opens the login page modally.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using birthData.Models;
using birthData.Interfaces;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace birthData.Pages
{
    public class clssendMessage
    {
        public string id { get; set; }
        public DateTime dt { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string uid { get; set; }
        public string msg { get; set; }
        public string appname { get; set; }
    }

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetNewPassword : ContentPage
    {
        /// <summary>
        /// Must be set before the page appears, because OnAppearing copies it into the email field
        /// each time the page shows.
        /// </summary>
        public string emailid;
        public SetNewPassword()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            entEmailId.Text = emailid;
        }
        async void btnSubmit_Clicked(object sender, EventArgs e)
        {
            // A null or empty new password fails, and so does a confirmation that differs even
            // only in letter case.
            if (string.IsNullOrEmpty(NewPassword.Text) || !NewPassword.Text.Equals(ConfirmPassword.Text))
            {
                await DisplayAlert("Kundli Chakra Lite", "New Password and Confirm Password Should be Same", "Ok");
                return;
            }
            activity.IsRunning = true;
            // Yields briefly so the spinner can draw before the request starts.
            await Task.Delay(100);
            clsUserDetails user = new clsUserDetails()
            {
                Email = entEmailId.Text,
                password = NewPassword.Text
            };
            var response = clsApi.webResponsePost(JsonConvert.SerializeObject(user), clsApi.rootUrl_bd + "loginregister/changepass");
            activity.IsRunning = false;
            // Success is judged only by this substring in the reply. Any other reply leaves the
            // user on this page with no message.
            if (response.Contains("Successfull"))
            {
                DependencyService.Get<IToastMessage>().Show("Password Changed Successfully");
                Navigation.PushModalAsync(new loginuser(false));
            }
        }
    }
}
