using Xamarin.Essentials;

namespace birthData.Test
{
    /// <summary>Shares a text through the device's share sheet.</summary>
    public class ShareTest
    {
        public async void ShareText(string text)
        {
            await Share.RequestAsync(new ShareTextRequest { Text = text, Title = "Share" });
        }
    }
}
