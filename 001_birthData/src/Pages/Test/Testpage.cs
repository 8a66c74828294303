using Xamarin.Forms;

namespace birthData.Test
{
    // Not written yet: declared so that its callers compile (see the README).
    public partial class Testpage : ContentPage
    {

    }
}
