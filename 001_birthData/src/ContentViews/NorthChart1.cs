using System.Threading.Tasks;
using Xamarin.Forms;

namespace birthData.ContentViews
{
    // Not written yet: declared so that its callers compile (see the README).
    public partial class NorthChart1 : ContentView
    {
        public NorthChart1(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> chart, int lagnaRashi, string title, bool blnRotate, double width = 0, double height = 0, Models.Tooltype type = Models.Tooltype.lagnachart, bool blnTransit = false, bool blnSmall = false) { }
        public int rotate;
        public System.EventHandler rotateChart;
    }
}
