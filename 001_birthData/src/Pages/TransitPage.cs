using System.Threading.Tasks;
using Xamarin.Forms;

namespace birthData.Pages
{
    // Not written yet: declared so that its callers compile (see the README).
    public partial class TransitPage : ContentPage
    {
        public bool blnopenDirect { get; set; }
    }
}
