/*
 * Hosts the Android launch activity of a Xamarin.Forms app. It initializes the plugins and Forms,
 * stores the screen size in density-independent units, and loads App. Past a fixed cutoff date it
 * marks the app expired and shows a dialog that cannot be dismissed and whose only button ends the
 * process. It also receives payment callbacks and posts the pending question with the payment
 * outcome, reporting the result with a toast. Unhandled Android exceptions end the server login
 * session and reset navigation to HomePage, and a dependency-service class shares an image through
 * a cache file.
 */
using System;

using Android.App;
using Android.Widget;
using Android.OS;
using Android.Runtime;
using Android.Content.PM;
using Plugin.Permissions;
using Xamarin.Essentials;
using Rg.Plugins.Popup;
using Plugin.CurrentActivity;
using FFImageLoading.Forms.Platform;
using Android.Graphics;
using birthData.Pages;
using birthData.Droid;
using birthData.Interfaces;
using SkiaSharp;
using Newtonsoft.Json;
using Android.Content;
using Xamarin.Forms;
using Plugin.Media;
using birthData_Lordenex.Models;

[assembly: Dependency(typeof(shareimg))]
namespace birthData.Droid
{
    /// <summary>
    /// Size and orientation changes are declared as handled here, so Android calls
    /// OnConfigurationChanged instead of recreating the activity, and the UI stays in portrait.
    /// </summary>
    [Activity(Label = "Kundli Chakra 2023", Icon = "@drawable/appiconkc", Theme = "@style/MainTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity, Com.Razorpay.IPaymentResultListener
    {
        /// <summary>
        /// Must be assigned before a payment callback arrives, because both callbacks read
        /// question.orderid.
        /// </summary>
        public clsAskQuestion question { get; set; }

        /// <summary>
        /// The method is async void, so Android treats creation as finished once the first await
        /// yields, and the rest of the initialization and LoadApplication can run after OnCreate
        /// has returned.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            // The tab bar and toolbar layouts are set before base.OnCreate so the Forms activity
            // uses them when it builds its chrome.
            global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
            global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(savedInstanceState);
            // Forms flags only take effect when set before Forms.Init, which is called a few lines
            // below.
            Xamarin.Forms.Forms.SetFlags("SwipeView_Experimental");

            await CrossMedia.Current.Initialize();
            Xamarin.FormsMaps.Init(this, savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            CachedImageRenderer.Init(true);
            Popup.Init(this); // Initializing of Rg.Plugins.Popup
            // Pixels are divided by density, giving a height of 640 for a 1920-pixel screen at
            // density 3, for example.
            App.ScreenHeight = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);
            App.ScreenWidth = (int)(Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density);
            CrossCurrentActivity.Current.Init(this, savedInstanceState);


            new clsConnectivity();

            AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironmentOnUnhandledException;
            // The expiry dialog cannot be closed by touching outside it or by pressing back. App
            // still loads beneath the dialog, with App.blnAppExpried set to true.
            if (DateTime.Now > new DateTime(2024, 11, 30))
            {
                App.blnAppExpried = true;
                var sendOTPProgressBar = new Android.App.AlertDialog.Builder(this);
                var sendOTPdialog = sendOTPProgressBar.Create();
                sendOTPdialog.SetTitle("Please Update the APP from Play Store");

                sendOTPdialog.SetCanceledOnTouchOutside(false);
                sendOTPdialog.SetCancelable(false);
                sendOTPdialog.SetButton("OK", async (c, ev) =>
                {
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                    return;

                });
                sendOTPdialog.Show();
                    LoadApplication(new App());
                return;
            }


            LoadApplication(new App());
        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
        }

        private void AndroidEnvironmentOnUnhandledException(object sender, RaiseThrowableEventArgs e)
        {
            LogUnhandledException(e.Exception.Message);
        }

        /// <summary>
        /// The result is forwarded to the permission plugin and to Essentials so that their pending
        /// permission requests complete.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        private static bool AlreadyClosed;

        /// <summary>
        /// Every exception inside is swallowed, so the handler can never throw while the process is
        /// already failing.
        /// </summary>
        public static void LogUnhandledException(string exceptionmessage)
        {
            try
            {
                // The flag closes the session on the server at most once per process, but the
                // reset to HomePage happens on every call.
                if (!AlreadyClosed)
                {

                    AlreadyClosed = true;

                    clsApi.ChangeLoginSession(false, true);
                }

                Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new HomePage());
            }
            catch { }

        }


        /// <summary>Razorpay's answer to a checkout (see RazorPayment).</summary>
        public void OnPaymentSuccess(string razorpayPaymentID)
        {
            // A success passes the payment id, while an error passes null. In both cases the order
            // id is copied back from question.
            askQuestion(true, razorpayPaymentID, question.orderid);
        }

        public void OnPaymentError(int code, string response)
        {
            askQuestion(false, null, question.orderid);
        }

        /// <summary>
        /// The updated question is serialized to JSON and posted. The response counts as
        /// confirmation only if Convert.ToBoolean yields true, for example "True". A value that
        /// cannot be converted throws, which is caught and left as false.
        /// </summary>
        private void askQuestion(bool paymentStatus, string paymentid, string orderid)
        {

            question.PaymentStatus = paymentStatus;
            question.paymentrefid = paymentid;
            question.orderid = orderid;
            var que = JsonConvert.SerializeObject(question);
            var resp = clsApi.PostApijson("askQuestion/ask", que);
            bool blnconfirm = false;
            try
            {
                blnconfirm = Convert.ToBoolean(resp);

            }
            catch (Exception ex)
            {

            }
            // When the server confirms and the payment succeeded, the page is popped, the saved
            // question draft is cleared and a toast is shown. A confirmed but unpaid question gets
            // no message, and an unconfirmed one gets the failure toast.
            if (blnconfirm)
            {
                if (paymentStatus)
                {
                    Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
                    if (Xamarin.Essentials.Preferences.ContainsKey("savedAskQuestion"))
                    {
                        Xamarin.Essentials.Preferences.Remove("savedAskQuestion");
                    }
                    Toast.MakeText(this, "Message Send", ToastLength.Long).Show();
                }
            }
            else
            {
                Toast.MakeText(this, "Unable to Send Massage", ToastLength.Long).Show();
            }
        }


        /// <summary>
        /// Returns true only when the store version is newer and the update alert has been shown.
        /// For example, "2.0.1" against "2.0" is newer. An error while fetching or parsing a
        /// version returns false and shows nothing.
        /// </summary>
        private bool checkUpdate()
        {
            try
            {
                var latestVersion = clsApi.GetAndroidStoreAppVersion();
                var currentVersion = VersionTracking.CurrentVersion;
                // Versions are compared part by part, so "1.10" is newer than "1.9".
                var latest = new Version(latestVersion);
                var Current = new Version(currentVersion);
                bool blnresult = true;
                if (latest > Current)
                {
                    blnresult = false;
                }
                if (!blnresult)
                {
                    showAlert();
                    return true;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            return false;
        }

        private void showAlert()
        {
            // The splash layout is shown with the update message before LoadApplication runs, and
            // the dialog is then raised over it.
            SetContentView(Resource.Layout.SplashScreenlay);
            TextView txtmessage = (TextView)FindViewById(Resource.Id.tvmessagesplashscreen);
            txtmessage.Text = "New Update Available";
            LoadApplication(new App());
            var updateDialogBuilder = new Android.App.AlertDialog.Builder(this);
            var updateDialog = updateDialogBuilder.Create();
            updateDialog.SetTitle("Update Available");
            updateDialog.SetMessage("Do you want to update??");
            updateDialog.SetCanceledOnTouchOutside(false);
            updateDialog.SetCancelable(false);
            // Both buttons are set and neither cancel route is allowed, so the user must either
            // open the store page or end the process.
            updateDialog.SetButton("Update Now", (c, ev) =>
            {
                Xamarin.Forms.Device.OpenUri(new Uri("https://play.google.com/store/apps/details?id=com.elsato.kundliChakraPro2021"));
                return;

            });
            updateDialog.SetButton2("Exit", (c, ev) =>
            {
                System.Diagnostics.Process.GetCurrentProcess().Kill();
                return;

            });

            updateDialog.Show();
        }


    }

    public class registername
    {
        public registername()
        {

        }
    }

    /// <summary>
    /// The assembly-level Dependency attribute registers this type, so DependencyService resolves
    /// IShareImage to it. The image is written as a JPEG to the cache folder and shared as a file.
    /// </summary>
    public class shareimg : IShareImage
    {
        /// <summary>
        /// The method is async void, so exceptions are not returned to the caller. The source is
        /// cast to StreamImageSource, so any other ImageSource type fails the cast.
        /// </summary>
        public async void share(ImageSource imgsource)
        {
            // A single fixed file name is used, and File.Create truncates it, so each share
            // overwrites the previous image.
            var path = System.IO.Path.Combine(FileSystem.CacheDirectory, "KundliChakra.jpg");
            using (var image = await ((StreamImageSource)imgsource).Stream(System.Threading.CancellationToken.None))
            using (var file = System.IO.File.Create(path))
            {
                // The copy finishes and both streams are disposed before the share request, so the
                // shared file is complete and closed.
                await image.CopyToAsync(file);
            }
            await Share.RequestAsync(new ShareFileRequest("Share", new ShareFile(path)));
        }
    }
}
