using Android.App;
using birthData.Droid;
using birthData.Interfaces;
using Plugin.CurrentActivity;
using Xamarin.Forms;

[assembly: Dependency(typeof(LoadingPageService))]
namespace birthData.Droid
{
    /// <summary>
    /// A modal dialog that keeps the user waiting while the app works. Show without Init first sets
    /// up the default one.
    /// </summary>
    class LoadingPageService : ILoadingPageService
    {
        Dialog dialog;

        public void InitLoadingPage(ContentPage loadingIndicatorPage = null)
        {
            dialog = new Dialog(CrossCurrentActivity.Current.Activity);
            dialog.SetCancelable(false);
            dialog.SetCanceledOnTouchOutside(false);
        }

        public void ShowLoadingPage()
        {
            if (dialog == null)
            {
                InitLoadingPage();
            }
            dialog.Show();
        }

        public void HideLoadingPage()
        {
            dialog?.Dismiss();
        }
    }
}
