using System.Threading.Tasks;
using Xamarin.Forms;

namespace birthData.Test
{
    // Not written yet: declared so that its callers compile (see the README).
    public partial class ShareTest
    {
        public void ShareText(string text) { }
    }
}
