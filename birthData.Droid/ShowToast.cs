/*
 * Shows Android toasts through the application context, and is registered with the Xamarin.Forms
 * DependencyService so shared code can reach it through IToastMessage.
 */
using Android;
using Android.App;
using Android.Widget;
using birthData;
using birthData.Droid;
using birthData.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(ShowToast))]
namespace birthData.Droid
{
    class ShowToast : IToastMessage
    {
        public void Show(string message)
        {
            Toast.MakeText(Android.App.Application.Context, message, ToastLength.Long).Show();
        }

        /// <summary>
        /// true gives a long toast and false a short one, while the one-argument overload always
        /// uses long.
        /// </summary>
        public void Show(string message, bool showlong)
        {
            ToastLength len;

            if(showlong == true)
            {
                len = ToastLength.Long;
            } 
            else
            {
                len = ToastLength.Short;
            }
            Toast.MakeText(Android.App.Application.Context, message, len).Show();
        }
    }
}
