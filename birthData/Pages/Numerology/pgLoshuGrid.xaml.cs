using birthData.ContentViews;
using birthData.Gen_Classes;
using birthData.Models;
using birthData.Popups;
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
            var input = await bdShortInput.editNumerologyInput();
            if (input != null)
                show(input);
        }
    }
}
