using System.Threading.Tasks;
using Xamarin.Forms;

namespace birthData.Pages.LalKitab
{
    // Not written yet: declared so that its callers compile (see the README).
    public partial class lalKitabtabbed : TabbedPage
    {

    }
}
