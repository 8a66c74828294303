using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    /// <summary>The match by name result (match/getMatchbyName): the compatibility of the two names' rashi and nakshatra.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class tabpageMatchbyname : TabbedPage
    {
        public tabpageMatchbyname(Dictionary<string, string> dict)
        {
            InitializeComponent();
            pageCompatibility.appear(dict.TryGetValue("Compatibility", out string text) ? text : null);
        }
    }
}
