/*
 * Shows the device's magnetic heading, the compass direction it falls in and that direction's
 * Vastu note, updated with each sensor reading while the page is visible. OnAppearing subscribes
 * to the Xamarin.Essentials compass and starts it, and OnDisappearing stops it and unsubscribes.
 * Each reading is turned by DirectionOf into one index that is used for both Directions and vastu,
 * so the two arrays must keep the same order. DirectionOf and Directions are public static, and
 * CompassPlot reuses them.
 */
using birthData.Gen_Classes;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    /// <summary>The Vastu compass: the device's heading, the direction it points to and that direction's Vastu.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Compass : ContentPage
    {
        /// <summary>
        /// The eight directions run clockwise from North, 45° apart, so index k covers the headings
        /// within 22.5° of k×45°.
        /// </summary>
        public static readonly string[] Directions = { "North", "North-East", "East", "South-East", "South", "South-West", "West", "North-West" };
        /// <summary>
        /// Entries follow the order of Directions, so index 0 is North's note and index 7 is
        /// North-West's.
        /// </summary>
        static readonly string[] vastu =
        {
            "Kuber (wealth): keep it open and light", "Ishan (gods): the place for prayer and water", "Indra (sun): the main door and morning light",
            "Agni (fire): the kitchen", "Yama: heavy storage and walls", "Nairutya (stability): the master bedroom",
            "Varun (water): the dining and children's rooms", "Vayu (air): guest rooms and movement",
        };

        public Compass()
        {
            InitializeComponent();
        }

        /// <summary>The direction (index into Directions) a heading in degrees points to.</summary>
        public static int DirectionOf(double heading) => (int)Math.Round((heading % 360 + 360) % 360 / 45) % 8;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Xamarin.Essentials.Compass.ReadingChanged += Compass_ReadingChanged;
            Xamarin.Essentials.Compass.Start(SensorSpeed.UI);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stopping the sensor when the page leaves means no readings arrive and no labels are
            // written while the page is not shown.
            Xamarin.Essentials.Compass.Stop();
            Xamarin.Essentials.Compass.ReadingChanged -= Compass_ReadingChanged;
        }

        void Compass_ReadingChanged(object sender, CompassChangedEventArgs e)
        {
            double heading = e.Reading.HeadingMagneticNorth;
            // For example, 350° gives 350/45 = 7.78, which rounds to 8 and wraps by % 8 to 0
            // (North). A negative heading is first brought into 0–360 by the double modulo.
            int direction = DirectionOf(heading);
            lblHeading.Text = Math.Round(heading) + "°";
            // The English text is the lookup key for clsLanguage, so it must match the key that
            // clsLanguage holds.
            lblDirection.Text = clsLanguage.getLanguageString(Directions[direction]);
            lblVastu.Text = clsLanguage.getLanguageString(vastu[direction]);
        }
    }
}
