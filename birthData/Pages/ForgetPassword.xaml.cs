/*
 * Runs a password-reset flow inside a view with two panels, one to enter an email and one to enter
 * a code. Sending first checks the email's shape, then asks the server whether that user exists,
 * then has clsSMTP send a code. On success, the email panel is hidden and the code panel is shown.
 * Verifying compares the entered code with the static clsSMTP.otp and, on a match, opens
 * SetNewPassword modally with the email.
 */
using birthData.Interfaces;
using birthData.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgetPassword : ContentView
    {
        /// <summary>
        /// Together with res, this decides which panel the layout handler shows.
        /// </summary>
        public int visiblelayout = 0;
        /// <summary>
        /// Result of the last code send; the layout handler reads it as well.
        /// </summary>
        bool res;
        public ForgetPassword()
        {
            InitializeComponent();
        }
         async void sendotp_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(entEmail.Text) || !entEmail.Text.Contains("@") || !entEmail.Text.Contains("."))
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Kundli Chakra Lite", "Enter Valid Email id", "OK");
                return;
            }
            if (ValidateUser(entEmail.Text))
            {
                activity.IsRunning = true;
                await Task.Delay(200);
                res = await new clsSMTP().forgetPassword(entEmail.Text);
                if (res)
                {
                    activity.IsRunning = false;
                    DependencyService.Get<IToastMessage>().Show("OTP Sent Successfully");
                    StkSendOtp.IsVisible = false;
                    stkVerify.IsVisible = true;
                }
                // The spinner stops either way; after a failed send the email panel stays visible.
                activity.IsRunning = false;
            }
            else
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Kundli Chakra Lite", "User Not Register", "OK");

        }

        bool ValidateUser(string userid)
        {
            clsUserDetails user = new clsUserDetails();
            user.Email = userid;
            string jsonString = JsonConvert.SerializeObject(user);
            string Res = clsApi.webResponsePost(jsonString, clsApi.rootUrl_bd + "loginregister/chkuser");
            // Any response text containing "true" counts as an existing user.
            if (!Res.Contains("true"))
                return false;
            else
                return true;
        }

        async void btnVerifyCode_Clicked(object sender, EventArgs e)
        {
            // The null check comes first so Equals is never called on null; the code is compared
            // as a string.
            if (entryOtp.Text != null && entryOtp.Text.Equals(clsSMTP.otp.ToString()))
            {
                Preferences.Remove("OtpTime");
                Preferences.Remove("otp");
                SetNewPassword setNewPassword = new SetNewPassword();
                setNewPassword.emailid = entEmail.Text;
                this.Navigation.PushModalAsync(setNewPassword);
            }
            else
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Kundli Chakra Lite", "Invaid OTP", "OK");
        }

        void ContentView_LayoutChanged(object sender, EventArgs e)
        {
            // The email panel shows only while visiblelayout is 0 and no send has succeeded;
            // otherwise the code panel shows.
            if(visiblelayout == 0 && res==false)
                StkSendOtp.IsVisible = true;
            else
                stkVerify.IsVisible = true;
        }
    }
}
