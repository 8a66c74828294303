/*
 * Shows the Yogini dasha periods of the chart held in clsAstroCalc. Dasavimyogini computes them on
 * the device from pp[2] and the birth moment, and the yogini view displays them. The appear flag
 * makes OnAppearing compute them only once, while the public setData can be called again.
 */
using birthData.AstroClass;
using birthData.AstroClasses;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages.DashaPages
{
    /// <summary>The Yogini dasha periods of the current chart.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgYoginiDasha : ContentPage
    {
        public bool appear;

        public pgYoginiDasha()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!appear)
                setData();
        }

        public void setData()
        {
            var bd = clsAstroCalc.currentBirthdta;
            // With no chart loaded, the view stays empty and appear stays false, so the next
            // appearance tries again.
            if (bd == null || clsAstroCalc.pp == null)
                return;
            // The birth fields are strings, and Convert.ToInt32 throws if any of them is not a
            // whole number.
            var birth = new DateTime(Convert.ToInt32(bd.Year), Convert.ToInt32(bd.Month), Convert.ToInt32(bd.Date), Convert.ToInt32(bd.Hour), Convert.ToInt32(bd.Minutes), Convert.ToInt32(bd.Seconds));
            var dasha = new Dasavimyogini(clsAstroCalc.pp[2], birth);
            yogini.setData(dasha.yoginiDasha, dasha.yoginiStart);
            appear = true;
        }
    }
}
