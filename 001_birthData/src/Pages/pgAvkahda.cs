using System.Threading.Tasks;
using Xamarin.Forms;

namespace birthData.Pages
{
    // Not written yet: declared so that its callers compile (see the README).
    public partial class pgAvkahda : ContentPage
    {
        public void setData() { }
    }
}
