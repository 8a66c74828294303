using System.Threading.Tasks;
using Xamarin.Forms;

namespace birthData.Pages
{
    // Not written yet: declared so that its callers compile (see the README).
    public partial class tabpageMatchbyname : TabbedPage
    {
        public tabpageMatchbyname(System.Collections.Generic.Dictionary<string, string> dict) { }
    }
}
