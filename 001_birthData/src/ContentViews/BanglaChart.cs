using System.Threading.Tasks;
using Xamarin.Forms;

namespace birthData.ContentViews
{
    // Not written yet: declared so that its callers compile (see the README).
    public partial class BanglaChart : ContentView
    {
        public BanglaChart(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> chart, string title, Models.Tooltype type) { }
    }
}
