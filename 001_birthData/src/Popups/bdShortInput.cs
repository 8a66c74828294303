using System.Threading.Tasks;
using Xamarin.Forms;

namespace birthData.Popups
{
    // Not written yet: declared so that its callers compile (see the README).
    public partial class bdShortInput : Rg.Plugins.Popup.Pages.PopupPage
    {
        public Task<string> PopupClosedTask => closed.Task;
        readonly TaskCompletionSource<string> closed = new TaskCompletionSource<string>();
        public string dd { get; set; }
        public string mm { get; set; }
        public string yy { get; set; }
        public string name { get; set; }
        public string gender { get; set; }
        public string DOB { get; set; }
        public bool appear { get; set; }
    }
}
