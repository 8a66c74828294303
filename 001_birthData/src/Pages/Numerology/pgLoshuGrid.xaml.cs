using birthData.ContentViews;
using birthData.Gen_Classes;
using birthData.Models;
using birthData.Popups;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages.Numerology
{
    /// <summary>The Lo-Shu grid of the numerology input, with its missing numbers; Edit changes the name and date.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgLoshuGrid : ContentPage
    {
        bool appear;

        public pgLoshuGrid()
        {
            InitializeComponent();
        }

        /// <summary>Opened from its home tile (the input may still have to be entered).</summary>
        public bool directlyopen { get; set; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!appear)
                show(clsGen.getNumeroData());
            appear = true;
        }

        void show(bdshort input)
        {
            if (stkGrid.Children.Count > 1)
                stkGrid.Children.RemoveAt(1);
            stkGrid.Children.Add(new Loshugrid { dd = input.Date, mm = input.Month, yy = input.Year, name = input.Name, showmissingnumbers = true });
        }

        async void btnEdit_Clicked(object sender, EventArgs e)
        {
            var input = clsGen.getNumeroData();
            var popup = new bdShortInput { dd = input.Date, mm = input.Month, yy = input.Year, name = input.Name, gender = input.gender };
            await PopupNavigation.Instance.PushAsync(popup);
            if (await popup.PopupClosedTask != "save")
                return;
            input.Name = popup.name;
            input.Date = popup.dd;
            input.Month = popup.mm;
            input.Year = popup.yy;
            input.gender = popup.gender == "Male" ? "0" : "1";
            Application.Current.Properties["NumerologyInput"] = input;
            show(input);
        }
    }
}
