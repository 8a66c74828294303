/*
 * Keeps one tapped label highlighted at a time: each tap paints the tapped label light sea green
 * and turns the previously highlighted label back to white.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class dateTime : ContentView
    {
        public dateTime()
        {
            InitializeComponent();
        }
        Label previouslbl;
        Label nextlbl;

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var tappedLabel = (Label)sender;

            if (previouslbl == null)
            {
                previouslbl = tappedLabel;
                nextlbl = tappedLabel;
                previouslbl.Background = Brush.LightSeaGreen;
            }
            else
            {
                nextlbl = tappedLabel;
                nextlbl.Background = Brush.LightSeaGreen;
                previouslbl.Background = Brush.White;
                previouslbl = tappedLabel;
            }

            // Needed when the same label is tapped twice: the white reset above also hits it, and
            // this line makes it green again.
            nextlbl.Background = Brush.LightSeaGreen;

        }
    }
}
