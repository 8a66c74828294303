using System.Threading.Tasks;
using Xamarin.Forms;

namespace birthData.Pages.Numerology
{
    // Not written yet: declared so that its callers compile (see the README).
    public partial class pgLoshuGrid : ContentPage
    {
        public bool directlyopen { get; set; }
    }
}
