/*
 * Code-behind for a compiled XAML tabbed page; its constructor only loads the page's markup
 * through InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class planetposition : TabbedPage
    {
        public planetposition()
        {
            InitializeComponent();
        }
    }
}
