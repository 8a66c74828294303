using System.Threading.Tasks;
using Xamarin.Forms;

namespace birthData.Popups
{
    // Not written yet: declared so that its callers compile (see the README).
    public partial class PopupShare : Rg.Plugins.Popup.Pages.PopupPage
    {
        public Task<string> PopupClosedTask => closed.Task;
        readonly TaskCompletionSource<string> closed = new TaskCompletionSource<string>();
    }
}
