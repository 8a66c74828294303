using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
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
        static readonly List<Uri> sent = new List<Uri>();

        static AppHost() => DiagnosticListener.AllListeners.Subscribe(new Requests());

        /// <summary>Forms on the Android stand-in, with an empty device: no preferences, files or popups.</summary>
        public static void Init()
        {
            lock (gate)
            {
                // What the last test left the app doing (a sync, a load) finishes first, in that test's folders.
                for (int i = 0; i < 5; i++)
                {
                    UiThread.Invoke(() => { });
                    Thread.Sleep(100);
                }
                var data = Path.Combine(Path.GetTempPath(), "birthData.Tests", Guid.NewGuid().ToString("N"));
                Environment.SetEnvironmentVariable("BIRTHDATA_DATA", data);
                if (!Forms.IsInitialized)
                {
                    // The Android head's assembly registers the platform services ([assembly: Dependency]).
                    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Droid.MainActivity).TypeHandle);
                    Forms.Init(new Android.App.Activity(), null);
                }
                UiThread.Invoke(() =>
                {
                    while (PopupNavigation.Instance.PopupStack.Count > 0)
                        PopupNavigation.Instance.PopAsync();
                });
                lock (UiThread.Crashes) UiThread.Crashes.Clear();
                lock (sent) sent.Clear();
                lock (Screen.Current.Alerts) Screen.Current.Alerts.Clear();
                lock (Android.Widget.Toast.Shown) Android.Widget.Toast.Shown.Clear();
                Gen_Classes.clsGen.isUserLogin = false;
                Gen_Classes.clsGen.NetConnected = true;
                Gen_Classes.clsGen.Token = Gen_Classes.clsGen.userid = Gen_Classes.clsGen.sessionid = null;
                Gen_Classes.clsLanguage.languagelst = new System.Collections.Generic.List<Gen_Classes.Language>();
                Models.clsAppSettings.DefaultLanguage = Models.language.English;
                Models.clsAppSettings.ChartStyle = Models.chartstyle.North;
                Models.clsAppSettings.ShowUraNepPlu = false;
                Models.clsAppSettings.Ayanamsha = (int)Models.Ayanamsa.ayanNCLahari;
                AstroClasses.clsAstroCalc.pp = null;
                AstroClasses.clsAstroCalc.currentBirthdta = null;
                AstroClasses.clsAstroCalc.lagnachart = null;
                Gen_Classes.clsWartime.DecryptKey = null;
                Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.Internet;
            }
        }

        /// <summary>A fresh start on the home page (no login screen), after its first appearance.</summary>
        public static Pages.HomePage Home()
        {
            Init();
            var home = Ui.Run(() => new Pages.HomePage());
            Load(() => new Application { MainPage = new NavigationPage(home) });
            FirstAppearanceDone(home);
            return home;
        }

        /// <summary>Waits until the page on top of the navigation stack is a T (a tabbed or carousel page itself, not its current child).</summary>
        public static T Pushed<T>() where T : Page
        {
            Ui.Until(() => Screen.Current.Application.MainPage.Navigation.NavigationStack.LastOrDefault() is T, typeof(T).Name);
            return Ui.Run(() => (T)Screen.Current.Application.MainPage.Navigation.NavigationStack.Last());
        }

        /// <summary>Waits until the home page has finished its first appearance (its loads, the update check).</summary>
        public static void FirstAppearanceDone(Pages.HomePage home)
            => Ui.Until(() => !Ui.Find<ActivityIndicator>(home, "activity").IsRunning, "the home page's first appearance");

        /// <summary>The exceptions the app let through since Init.</summary>
        public static Exception[] Crashes()
        {
            lock (UiThread.Crashes) return UiThread.Crashes.ToArray();
        }

        /// <summary>
        /// The requests sent since Init over plain http, other than the trial check's (which stays as it is).
        /// </summary>
        public static string[] PlainHttp()
        {
            lock (sent) return sent.Where(u => u.Scheme == "http" && !u.AbsolutePath.EndsWith("/TrialMode")).Select(u => u.ToString()).ToArray();
        }

        /// <summary>Keeps the address of every request the process sends (WebRequest and HttpClient both report it).</summary>
        class Requests : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(this);
            }

            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key == "System.Net.Http.Request" && e.Value.GetType().GetProperty("Request")?.GetValue(e.Value) is System.Net.Http.HttpRequestMessage request)
                    lock (sent) sent.Add(request.RequestUri);
            }

            public void OnCompleted() { }

            public void OnError(Exception error) { }
        }

        /// <summary>The page the user sees.</summary>
        public static Page Top => UiThread.Invoke(() => Screen.Current.TopPage);

        /// <summary>The alerts shown since Init.</summary>
        public static ShownAlert[] Alerts()
        {
            lock (Screen.Current.Alerts) return Screen.Current.Alerts.ToArray();
        }

        /// <summary>Makes the application on the UI thread and shows it as LoadApplication does.</summary>
        public static T Load<T>(Func<T> app) where T : Application
            => UiThread.Invoke(() =>
            {
                var application = app();
                Screen.Current.Load(application);
                return application;
            });
    }
}
