/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class review : ContentPage
    {
        public review()
        {
            // Builds the XAML-declared controls, so named elements are null before this call.
            InitializeComponent();
        }
    }
}
