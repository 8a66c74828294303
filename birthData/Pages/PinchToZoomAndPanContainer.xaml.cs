/*
 * Code-behind for a compiled XAML content page; its constructor only loads the page's markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PinchToZoomAndPanContainer : ContentPage
    {
        public PinchToZoomAndPanContainer()
        {
            InitializeComponent();
        }
    }
}
