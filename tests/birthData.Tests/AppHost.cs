using System;
using System.IO;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace birthData.Tests
{
    /// <summary>
    /// What the tests share: a fresh data folder for the device, and the headless Forms platform that
    /// MainActivity installs, so that the app's pages run as on the device (behind the expiry check).
    /// </summary>
    public static class AppHost
    {
        static readonly object gate = new object();

        /// <summary>Forms on the Android stand-in, with an empty device: no preferences, files or popups.</summary>
        public static void Init()
        {
            lock (gate)
            {
                var data = Path.Combine(Path.GetTempPath(), "birthData.Tests", Guid.NewGuid().ToString("N"));
                Environment.SetEnvironmentVariable("BIRTHDATA_DATA", data);
                if (!Forms.IsInitialized)
                    Forms.Init(new Android.App.Activity(), null);
                while (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync().Wait();
                lock (Screen.Current.Alerts) Screen.Current.Alerts.Clear();
            }
        }

        /// <summary>Shows the application as LoadApplication does.</summary>
        public static T Load<T>(T app) where T : Application
        {
            Screen.Current.Load(app);
            return app;
        }
    }
}
