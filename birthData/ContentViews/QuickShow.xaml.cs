/*
 * Tapping swaps the icon to a close image, spins it and opens a quick-kundli popup; the popup's
 * close event restores the icon with the same spin, and ClassId marks open ("true") or closed
 * ("false").
 */
using birthData.Popups;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuickShow : ContentView
    {
        public QuickShow()
        {
            InitializeComponent();
        }

        private async void QuickKundli_Tapped(object sender, EventArgs e)
        {
            imgicon.Source = "close.png";
            await imgicon.RotateTo(360, 150);
            // Resetting to 0 lets the next RotateTo(360) animate a full turn again instead of
            // finishing at once.
            imgicon.Rotation = 0;
            imgicon.ClassId = "true";
            popQuickKundli objPopKundli = new popQuickKundli();
            objPopKundli.closePopup += ClosePopup;
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(objPopKundli);
        }
        private async void ClosePopup(object sender, EventArgs e)
        {
            imgicon.Source = "appiconkc.png";
            imgicon.ClassId = "false";
            await imgicon.RotateTo(360, 150);
            imgicon.Rotation = 0;
        }

    }
}
