using System.Threading.Tasks;
using Xamarin.Forms;

namespace birthData.Popups
{
    // Not written yet: declared so that its callers compile (see the README).
    public partial class PopupBD : Rg.Plugins.Popup.Pages.PopupPage
    {
        public PopupBD(int mode) { }
        public Task<string> PopupClosedTask => closed.Task;
        readonly TaskCompletionSource<string> closed = new TaskCompletionSource<string>();
        public birthData.Models.birthdata bd { get; set; }
        public bool blnSecondPerson { get; set; }
        public int horoscopeIndex { get; set; }
    }
}
