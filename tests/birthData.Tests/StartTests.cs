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
            var launcher = typeof(Droid.MainActivity).Assembly.GetTypes()
                .Single(t => t.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(a => a.MainLauncher));
            var activity = (Activity)Activator.CreateInstance(launcher);
            int before = Dialog.Shown.Count;

            activity.PerformCreate(null);

            var dialog = Assert.IsType<AlertDialog>(Assert.Single(Dialog.Shown.Skip(before)));
            Assert.Equal("Please Update the APP from Play Store", dialog.Title);
            Assert.Equal(new[] { "OK" }, dialog.Buttons);
            Assert.False(dialog.Cancelable);
            Assert.True(dialog.IsShowing);
            Assert.True(App.blnAppExpried);
            Assert.IsType<App>(Xamarin.Forms.Application.Current);
            Assert.NotNull(Screen.Current.TopPage);
        }

        [Fact]
        public void WithoutLoginTheRefusedTrialOpensTheLoginPage()
        {
            AppHost.Init();
            var app = AppHost.Load(new App());

            Assert.IsType<loginuser>(Screen.Current.TopPage);
        }

        [Fact]
        public void APushedPageReceivesItsAppearing()
        {
            AppHost.Init();
            var app = AppHost.Load(new App());
            var page = new ContentPage();
            bool appeared = false;
            page.Appearing += (s, e) => appeared = true;

            app.MainPage.Navigation.PushAsync(page).Wait();

            Assert.True(appeared);
            Assert.Same(page, Screen.Current.TopPage);
        }
    }
}
