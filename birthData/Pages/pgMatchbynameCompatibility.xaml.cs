/*
 * Xamarin.Forms page that shows a compatibility result; callers construct it, then pass the result
 * text to appear, which fills the heading and body labels.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgMatchbynameCompatibility : ContentPage
    {
        public pgMatchbynameCompatibility()
        {
            InitializeComponent();
            
            
        }


        /// <summary>
        /// Each call overwrites both labels; res is shown as given.
        /// </summary>
        public void appear(string res)
        {
            // The heading is looked up by the key "Compatibility" through
            // clsLanguage.getLanguageString.
            lblh.Text = Gen_Classes.clsLanguage.getLanguageString("Compatibility");
            lbltext.Text = res;
           
          


        }



    }
}
