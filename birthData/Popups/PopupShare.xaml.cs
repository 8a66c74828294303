using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

namespace birthData.Popups
{
    /// <summary>Shares the app (its store link) through the device's share sheet. PopupClosedTask completes when the user is done; the caller closes the popup.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupShare : Rg.Plugins.Popup.Pages.PopupPage
    {
        readonly TaskCompletionSource<bool> closed = new TaskCompletionSource<bool>();

        public PopupShare()
        {
            InitializeComponent();
            lblMessage.Text = "Birth charts, dashas, panchang, match making and numerology: " + StoreLink;
        }

        public static string StoreLink => "https://play.google.com/store/apps/details?id=" + AppInfo.PackageName;

        public Task PopupClosedTask => closed.Task;

        async void btnShare_Clicked(object sender, EventArgs e)
        {
            await Share.RequestAsync(new ShareTextRequest { Title = "Share Kundli Chakra", Text = lblMessage.Text, Uri = StoreLink });
            closed.TrySetResult(true);
        }

        void btnClose_Clicked(object sender, EventArgs e) => closed.TrySetResult(false);
    }
}
