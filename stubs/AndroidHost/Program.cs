// Stand-in for Android's part at launch: reads the app's manifest, creates the activity marked
// MainLauncher = true, calls its OnCreate, lets the app settle, prints what the screen holds and exits.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Platform.Android;

// Sets AppInfo's package and version from the manifest, starts the launcher activity on the UI
// thread, waits ANDROIDHOST_SETTLE_SECONDS (3 if unset), then prints showing dialogs, popups and
// the top page.
XNamespace android = "http://schemas.android.com/apk/res/android";
var manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root;
Xamarin.Essentials.AppInfo.PackageName = (string)manifest.Attribute("package");
Xamarin.Essentials.AppInfo.VersionString = (string)manifest.Attribute(android + "versionName");

var launcher = typeof(birthData.Droid.MainActivity).Assembly.GetTypes()
    .Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
UiThread.Invoke(() => ((Activity)Activator.CreateInstance(launcher)).PerformCreate(null));

var settle = Environment.GetEnvironmentVariable("ANDROIDHOST_SETTLE_SECONDS");
Thread.Sleep(TimeSpan.FromSeconds(string.IsNullOrEmpty(settle) ? 3 : double.Parse(settle)));

UiThread.Invoke(() =>
{
    Console.WriteLine("== screen");
    foreach (var dialog in Dialog.Shown.Where(d => d.IsShowing))
        Console.WriteLine("dialog: " + dialog);
    foreach (var popup in PopupNavigation.Instance.PopupStack)
        Console.WriteLine("popup: " + popup.GetType().FullName);
    var page = Screen.Current.TopPage;
    Console.WriteLine("page: " + (page == null ? "(none)" : page.GetType().FullName + (string.IsNullOrEmpty(page.Title) ? "" : " \"" + page.Title + "\"")));
});
Environment.Exit(0);
