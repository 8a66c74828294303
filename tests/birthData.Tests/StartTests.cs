/*
 * Checks start-up: the activity marked MainLauncher is found by reflection, created and run
 * through PerformCreate, and the expiry dialog, the expiry flag, the App instance and its top page
 * are checked. The other tests load App through AppHost and check the first page and Appearing on
 * a pushed page. Each test begins with AppHost.Init.
 */
using System;
using System.Linq;
using Android.App;
using birthData.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace birthData.Tests
{
    public class StartTests
    {
        [Fact]
        public void LauncherShowsTheExpiryDialogAndLoadsTheAppBeneathIt()
        {
            AppHost.Init();
            // Single fails unless exactly one activity type carries a MainLauncher
            // ActivityAttribute.
            var launcher = typeof(Droid.MainActivity).Assembly.GetTypes()
                .Single(t => t.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(a => a.MainLauncher));
            var activity = (Activity)Activator.CreateInstance(launcher);
            // The count is taken beforehand so that only dialogs shown by this creation are
            // counted.
            int before = Dialog.Shown.Count;

            Ui.Run(() => activity.PerformCreate(null));

            var dialog = Assert.IsType<AlertDialog>(Assert.Single(Dialog.Shown.Skip(before)));
            Assert.Equal("Please Update the APP from Play Store", dialog.Title);
            Assert.Equal(new[] { "OK" }, dialog.Buttons);
            Assert.False(dialog.Cancelable);
            Assert.True(dialog.IsShowing);
            Assert.True(App.blnAppExpried);
            Assert.IsType<App>(Xamarin.Forms.Application.Current);
            Assert.NotNull(AppHost.Top);
        }

        [Fact]
        public void WithoutLoginTheRefusedTrialOpensTheLoginPage()
        {
            AppHost.Init();
            // Loaded without a logged-in user, App must end on the login page.
            AppHost.Load(() => new App());

            Assert.IsType<loginuser>(AppHost.Top);
        }

        [Fact]
        public void APushedPageReceivesItsAppearing()
        {
            AppHost.Init();
            var app = AppHost.Load(() => new App());
            var page = new ContentPage();
            bool appeared = false;
            // The handler is attached before the push so an Appearing raised during the push is
            // not missed.
            page.Appearing += (s, e) => appeared = true;

            Ui.Run(() => app.MainPage.Navigation.PushAsync(page));

            Ui.Until(() => appeared, "the page's Appearing");
            Assert.Same(page, AppHost.Top);
        }
    }
}
