/*
 * A Xamarin.Forms content view whose code-behind only builds the layout declared in its XAML.
 */
using birthData.Models;
using birthData.Pages;
using FFImageLoading.Forms;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class bdInput : ContentView
    {
        public bdInput()
        {
            // Creates the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
