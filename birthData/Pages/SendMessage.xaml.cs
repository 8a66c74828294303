/*
 * Page where a logged-in user writes a message and posts it to a web API. On first appearance it
 * copies name, email and phone from clsGen.getLoginCredential() into both the bound clssendMessage
 * model and the matching entry controls. The send button checks, in order, the connectivity flag,
 * the terms checkbox and CheckFields. It then serializes the model to JSON and posts it. A result
 * that converts to true closes the page with a success toast; anything else shows a failure toast.
 */
using birthData.Gen_Classes;
using birthData.Interfaces;
using birthData.Models;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendMessage : ContentPage
    {
        clsUserDetails user;
        bool appear;
        clssendMessage mesage = new clssendMessage();
        public SendMessage(string text = "")
        {
            InitializeComponent();
            this.BindingContext = mesage;
        }
        protected override void OnAppearing()
        {
            // The appear flag limits prefilling to the first OnAppearing. Returning from the
            // pushed terms page therefore does not overwrite what the user has typed.
            if (!appear)
            {
                user =clsGen.getLoginCredential();
                mesage.name = user.Name;
                mesage.email = user.Email;
                mesage.phone = user.Phone;
                entname.Text = user.Name;
                entmobile.Text = user.Phone;
                entemail.Text = user.Email;

                appear = true;
            }
        }

        public SendMessage()
        {
            InitializeComponent();
            this.BindingContext = mesage;
        }
        private void termsAndCondition_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new DisplayWebView("https://astro-site.example/terms", "Terms And Condition"));
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            if (clsGen.NetConnected)
            {
                if (chktandc.IsChecked)
                {
                    if (CheckFields())
                    {
                        // The user id is set just before serialization, so the JSON payload
                        // carries the current clsGen.userid.
                        mesage.uid = clsGen.userid;
                        var messageval = JsonConvert.SerializeObject(mesage);
                        var sendnmessage = clsApi.PostApijson("message/send", messageval, "https://api.astro-service.example/");
                        bool val =false;
                        try
                        {
                            // A response that cannot be converted to a boolean throws and is
                            // caught, leaving val false, so it is reported as a send failure.
                            val = Convert.ToBoolean(sendnmessage);
                        }
                        catch (Exception)
                        {

                        }
                        if (val)
                        {
                            // PopAsync is not awaited, so the success toast is shown while the
                            // page is still being removed.
                            Application.Current.MainPage.Navigation.PopAsync();
                            DependencyService.Get<IToastMessage>().Show("Message Send Successfully", true);
                        }
                        else
                        {
                            DependencyService.Get<IToastMessage>().Show("Unable to Send Message", false);
                        }
                    }
                }
                else
                {
                    DependencyService.Get<IToastMessage>().Show("Please Check Terms and Condition", true);

                }
            }
            else
            {
                DependencyService.Get<IToastMessage>().Show("Internet Required", true);

            }
        }
        /// <summary>
        /// Checks run in order (name, email, phone, message) and stop at the first failure,
        /// focusing that field. For example "a@b" fails because it has no ".", and a phone of
        /// "98765" fails because its 5 characters are fewer than 10.
        /// </summary>
        bool CheckFields()
        {
            if (string.IsNullOrEmpty(mesage.name))
            {
                DependencyService.Get<IToastMessage>().Show("Enter a Valid Name", true);
                entname.Focus();
                return false;
            }
            if (string.IsNullOrEmpty(mesage.email) || !mesage.email.Contains("@") || !mesage.email.Contains("."))
            {
                DependencyService.Get<IToastMessage>().Show("Enter a Valid Email Id", true);

                entemail.Focus();
                return false;
            }
            if (string.IsNullOrEmpty(mesage.phone) || mesage.phone.Length < 10)
            {
                DependencyService.Get<IToastMessage>().Show("Enter a Valid Mobile No.", true);

                entmobile.Focus();
                return false;
            }
            if (string.IsNullOrEmpty(mesage.msg))
            {
                DependencyService.Get<IToastMessage>().Show("Write Your Message Before Send", true);

                edtmsg.Focus();
                return false;
            }
            return true;
        }
        /// <summary>
        /// The 200 ms delay after showing the spinner gives an awaiting caller time for it to be
        /// drawn before work continues.
        /// </summary>
        async Task startindicator()
        {
            activity.IsRunning = true;
            activity.IsEnabled = true;
            activity.IsVisible = true;
            await Task.Delay(200);
        }

        void stopindicator()
        {
            activity.IsEnabled = false;
            activity.IsVisible = false;
            activity.IsRunning = false;
        }
        /// <summary>
        /// The home icon only pops this page off the navigation stack.
        /// </summary>
        private void imgHome_Tapped(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }
    }
}
