using Android.Provider;
using birthData.Droid;
using birthData.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(ServiceIMEI))]
namespace birthData.Droid
{
    /// <summary>
    /// The device id the server knows this device by: Android's ANDROID_ID (the IMEI needs a permission
    /// apps no longer get).
    /// </summary>
    class ServiceIMEI : IServiceIMEI
    {
        public string getImei()
        {
            return Settings.Secure.GetString(Android.App.Application.Context.ContentResolver, Settings.Secure.AndroidId);
        }
    }
}
