using birthData.Gen_Classes;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    /// <summary>
    /// The Vastu plot: the plot's nine parts (its top side facing the way the device points), each named by
    /// the direction it lies in by the compass heading; the centre is the Brahmasthan.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompassPlot : ContentPage
    {
        // The cells round the centre, clockwise from the top, and how many eighths of a turn each lies from the top.
        static readonly int[][] cells = { new[] { 0, 1 }, new[] { 0, 2 }, new[] { 1, 2 }, new[] { 2, 2 }, new[] { 2, 1 }, new[] { 2, 0 }, new[] { 1, 0 }, new[] { 0, 0 } };

        public CompassPlot()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Xamarin.Essentials.Compass.ReadingChanged += Compass_ReadingChanged;
            Xamarin.Essentials.Compass.Start(SensorSpeed.UI);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Xamarin.Essentials.Compass.Stop();
            Xamarin.Essentials.Compass.ReadingChanged -= Compass_ReadingChanged;
        }

        void Compass_ReadingChanged(object sender, CompassChangedEventArgs e)
        {
            int top = Compass.DirectionOf(e.Reading.HeadingMagneticNorth);
            lblHeading.Text = clsLanguage.getLanguageString("Top of the plot faces") + " " + clsLanguage.getLanguageString(Compass.Directions[top]);
            gridPlot.Children.Clear();
            for (int k = 0; k < 8; k++)
                gridPlot.Children.Add(new Label { Text = clsLanguage.getLanguageString(Compass.Directions[(top + k) % 8]), BackgroundColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center }, cells[k][1], cells[k][0]);
            gridPlot.Children.Add(new Label { Text = clsLanguage.getLanguageString("Brahmasthan"), BackgroundColor = Color.LightYellow, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center }, 1, 1);
        }
    }
}
