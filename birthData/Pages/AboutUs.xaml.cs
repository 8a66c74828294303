/*
 * Defines a Xamarin.Forms page whose content comes entirely from its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutUs : ContentPage
    {
        public AboutUs()
        {
            // Builds the controls declared in XAML; later code touching them needs this first.
            InitializeComponent();
        }
    }
}
