using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages.LalKitab
{
    /// <summary>The Lal Kitab chart of the current birth data: its house positions and its predictions.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class lalKitabtabbed : TabbedPage
    {
        public lalKitabtabbed()
        {
            InitializeComponent();
        }
    }
}
