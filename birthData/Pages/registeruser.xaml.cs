/*
 * Checks the sign-up form on the device, posts the user to loginregister/register, and on success
 * opens loginuser with the same clsUserDetails so the login form starts filled in. Each check
 * stops at the first failure and shows a toast. The spinner runs only around the post.
 */
using birthData.Gen_Classes;
using birthData.Interfaces;
using birthData.Models;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    /// <summary>
    /// Registers a new user with the fields login, the profile and SendMessage read back (Name, Email,
    /// Phone, password), then opens the login page filled with them.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class registeruser : ContentPage
    {
        public registeruser()
        {
            InitializeComponent();
        }

        async void btnRegister_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(entName.Text))
            {
                DependencyService.Get<IToastMessage>().Show("Enter a Valid Name");
                return;
            }
            // A rough email test: the text only has to contain an '@' and a '.' somewhere, so
            // "a.b@c" passes.
            if (string.IsNullOrEmpty(entEmail.Text) || !entEmail.Text.Contains("@") || !entEmail.Text.Contains("."))
            {
                DependencyService.Get<IToastMessage>().Show("Enter a Valid Email Id");
                return;
            }
            // An empty password is refused; otherwise both fields must match exactly, untrimmed.
            if (string.IsNullOrEmpty(entPassword.Text) || entPassword.Text != entConfirmPassword.Text)
            {
                DependencyService.Get<IToastMessage>().Show("Password and Confirm Password Should be Same");
                return;
            }
            activity.IsRunning = true;
            // The short delay lets the spinner be drawn before the post call runs.
            await Task.Delay(100);
            // Name and email are trimmed; phone and password go as typed, and the phone may be
            // null.
            clsUserDetails user = new clsUserDetails()
            {
                Name = entName.Text.Trim(),
                Email = entEmail.Text.Trim(),
                Phone = entPhone.Text,
                password = entPassword.Text
            };
            string response = clsApi.webResponsePost(JsonConvert.SerializeObject(user), clsApi.rootUrl_bd + "loginregister/register");
            activity.IsRunning = false;
            // Success is judged by the reply containing this text; otherwise an empty reply or one
            // starting with "Exception" shows a generic message, and any other reply is shown as
            // it is.
            if (response.Contains("Registered Successfully"))
            {
                DependencyService.Get<IToastMessage>().Show("Registered Successfully");
                await Navigation.PushAsync(new loginuser(user));
            }
            else
            {
                DependencyService.Get<IToastMessage>().Show(string.IsNullOrEmpty(response) || response.StartsWith("Exception") ? "Unable to Register" : response);
            }
        }
    }
}
