/*
 * Drives the Ask Question flow for a signed-in user, from the launcher activity through an unpaid
 * and then a paid submission, and checks sharing, About and Contact for a signed-out user. Each
 * test starts with AppHost.Init, which clears preferences, popups, alerts and recorded requests.
 * AppHost's assembly setting runs tests one at a time. Checkout.Opened, Share.Requests and
 * Screen.Current.OpenedUris are not cleared by Init, so each is counted before an action and only
 * the entries after that count are read.
 */
using System;
using System.Linq;
using Android.App;
using birthData.Pages;
using birthData.Popups;
using birthData.ViewModels;
using Com.Razorpay;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace birthData.Tests
{
    /// <summary>Asking a paid question, sharing the app, the terms page, About and Contact.</summary>
    public class AskAndShareTests
    {
        /// <summary>
        /// Saves a login before the activity is created, so the form is prefilled from that user.
        /// The first Pay &amp; Ask opens a checkout but keeps the page and stores the form under
        /// savedAskQuestion. After PayNext, the second tap sends the question and that key is
        /// removed.
        /// </summary>
        [Fact]
        public void AskAQuestionUnpaidThenPaid()
        {
            AppHost.Init();
            // Stored before PerformCreate so that the app's startup finds a signed-in user.
            Preferences.Set("LoginCredential", StandIn.Login(StandIn.NewUser()));
            var launcher = typeof(Droid.MainActivity);
            // Creating MainActivity runs the launcher's own startup, instead of building the home
            // page directly as AppHost.Home does.
            Ui.Run(() => ((Activity)Activator.CreateInstance(launcher)).PerformCreate(null));
            Ui.Until(() => Screen.Current.TopPage is HomePage, "the home page");
            var home = (HomePage)AppHost.Top;
            // Taps on the home page come only after its first loads, which
            // AppHost.FirstAppearanceDone reads from its activity indicator.
            AppHost.FirstAppearanceDone(home);

            Ui.TapText(home, "Ask Question");
            Ui.Until(() => Screen.Current.TopPage is AskQuestions, "the question page");
            var page = (AskQuestions)AppHost.Top;
            // The offer label gets this text once the price is in, so the prefilled fields are
            // read after that.
            Ui.Until(() => Ui.Field<Label>(page, "lblofferdiscount").Text == "Special Offer 20% off on ", "the price");
            Assert.Equal("Asha Rao", Ui.Field<Entry>(page, "entname").Text);
            Assert.Equal("9876543210", Ui.Field<Entry>(page, "entMob").Text);
            Assert.Equal("Delhi,Delhi,India", Ui.Field<Button>(page, "btnsearchplace").Text);
            var vm = (askQuestionVM)page.BindingContext;
            Ui.Run(() =>
            {
                vm.selectedQuesCat = vm.Subjects.Single(s => s.subjecteng == "Career");
                vm.selectedQuestion = vm.Questions.First();
                Ui.Field<Picker>(page, "pkr1").SelectedItem = "Date of Marriage";
            });
            Assert.Equal(new[] { "Date of Marriage" }, vm.ask.lstEvents);
            // A second event, then the first one changed: both rows' events are kept.
            Ui.Run(() => Ui.Field<Picker>(page, "pkr2").SelectedItem = "Purchase of Vehicle");
            // Changing row 1 after row 2 is set must replace row 1's event in place, keeping row
            // order and one date per row: two rows give two entries in lstEventsdt.
            Ui.Run(() => Ui.Field<Picker>(page, "pkr1").SelectedItem = "Joining of Service/Job");
            Assert.Equal(new[] { "Joining of Service/Job", "Purchase of Vehicle" }, vm.ask.lstEvents);
            Assert.Equal(2, vm.ask.lstEventsdt.Count);

            // Opened keeps entries from earlier tests, so one more than the count before the tap
            // marks this checkout.
            int opened = Checkout.Opened.Count;
            Ui.TapText(page, "Pay & Ask");
            Ui.Until(() => Checkout.Opened.Count == opened + 1, "the unpaid checkout");
            Assert.Same(page, AppHost.Top);
            Assert.True(Preferences.ContainsKey("savedAskQuestion"));
            Assert.Equal(40000, Checkout.Opened.Last()["amount"]);

            // PayNext supplies the payment id for the next checkout, so the same button now sends
            // the question.
            Checkout.PayNext("pay_T1");
            Ui.TapText(page, "Pay & Ask");
            Ui.Until(() => Ui.Toasted("Message Send"), "the paid question sent");
            Ui.Until(() => Screen.Current.TopPage is HomePage, "back on the home page");
            Assert.False(Preferences.ContainsKey("savedAskQuestion"));
        }

        /// <summary>
        /// Runs signed out from AppHost.Home, where Ask Question leads to the login page; that page
        /// is popped before Share, About and Contact are used.
        /// </summary>
        [Fact]
        public void ShareAboutAndContact()
        {
            var home = AppHost.Home();

            Ui.TapText(home, "Ask Question");
            Ui.Until(() => Screen.Current.TopPage is loginuser, "the login page for a signed-out user");
            Ui.Run(() => home.Navigation.PopAsync());

            // Only requests after this count belong to this test.
            int shared = Share.Requests.Count;
            Ui.TapText(home, "Share");
            Ui.Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is PopupShare, "the share popup");
            // The Share button is looked up in the top popup, not on the home page, whose tile has
            // the same text.
            Ui.TapText(Ui.Run(() => PopupNavigation.Instance.PopupStack.Last()), "Share");
            Ui.Until(() => !PopupNavigation.Instance.PopupStack.Any(), "the popup closed");
            var request = Assert.IsType<ShareTextRequest>(Share.Requests.Skip(shared).Single());
            // The shared link is built from AppInfo.PackageName.
            Assert.Equal("https://play.google.com/store/apps/details?id=" + AppInfo.PackageName, request.Uri);

            Ui.TapText(home, "About Us");
            Ui.Until(() => Screen.Current.TopPage is AboutUs, "About");
            Ui.Run(() => home.Navigation.PopAsync());
            Ui.TapText(home, "Contact Us");
            Ui.Until(() => Screen.Current.TopPage is ContactUs, "Contact");
            var contact = (ContactUs)AppHost.Top;
            // The three labels are tapped in order, so the opened schemes must follow it:
            // whatsapp, mailto, https.
            int before = Screen.Current.OpenedUris.Count;
            foreach (var label in new[] { "lblPhone", "lblEmail", "lblWebsite" })
                Ui.Tap(Ui.Find<Label>(contact, label));
            Assert.Equal(new[] { "whatsapp", "mailto", "https" }, Screen.Current.OpenedUris.Skip(before).Select(u => u.Scheme));
        }
    }
}
