using System.Threading.Tasks;
using Xamarin.Forms;

namespace birthData.Pages.Muhurta
{
    // Not written yet: declared so that its callers compile (see the README).
    public partial class pgSarvarthSiddhiYog : ContentPage
    {

    }
}
