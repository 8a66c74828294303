using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    /// <summary>A web page (the terms, a banner's page) under a title.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DisplayWebView : ContentPage
    {
        public DisplayWebView(string url, string title)
        {
            InitializeComponent();
            Title = title;
            webView.Source = url;
        }
    }
}
