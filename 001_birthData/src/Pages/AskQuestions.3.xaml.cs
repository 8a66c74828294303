using birthData.BDConventions;
using birthData.Models;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AskQuestions : ContentPage
    {
        /// <summary>
        /// Builds the birth details question form declared in the XAML.
        /// </summary>
        public AskQuestions()
        {
            InitializeComponent();
        }
    }
}
