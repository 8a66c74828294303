using System.Threading.Tasks;
using Xamarin.Forms;

namespace birthData.ContentViews
{
    // Not written yet: declared so that its callers compile (see the README).
    public partial class NorthChartSudarshan : ContentView
    {
        public NorthChartSudarshan(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> chart, int lagnaRashi, string title, bool blnRotate, double width, double height, Models.Tooltype type, bool blnInner) { }
    }
}
