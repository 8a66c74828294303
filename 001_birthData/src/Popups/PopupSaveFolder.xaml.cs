using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace birthData.Popups
{
    /// <summary>
    /// Empty class carrying only the compile-time XAML option; it holds no members.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class PopupSaveFolderBase 
    {
    }
}
