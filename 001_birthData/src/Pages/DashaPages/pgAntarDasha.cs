using System.Threading.Tasks;
using Xamarin.Forms;

namespace birthData.Pages.DashaPages
{
    // Not written yet: declared so that its callers compile (see the README).
    public partial class pgAntarDasha : ContentPage
    {
        public bool appear;
    }
}
