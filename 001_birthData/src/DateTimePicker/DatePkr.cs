using System.Threading.Tasks;
using Xamarin.Forms;

namespace birthData.DateTimePicker
{
    // Not written yet: declared so that its callers compile (see the README).
    public partial class DatePkr : Rg.Plugins.Popup.Pages.PopupPage
    {
        public DatePkr(string d, string m, string y, int popup) { date = d; month = m; year = y; }
        public Task<string> PopupClosedTask => closed.Task;
        readonly TaskCompletionSource<string> closed = new TaskCompletionSource<string>();
        public string date { get; set; }
        public string month { get; set; }
        public string year { get; set; }
    }
}
