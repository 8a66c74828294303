/*
 * A red-backgrounded page that shows an alert when its image is tapped and pushes a new bdnew page
 * onto the navigation stack when its image button is clicked.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class catg : ContentPage
    {
        public catg()
        {
            InitializeComponent();
            // Assigned after InitializeComponent, so this color overrides any background set in
            // the XAML.
            BackgroundColor = Color.Red;
        }

        private void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            Image button = (Image)sender;
            DisplayAlert("Alert", "Tap to Check !", "Close");
        }

        private void ImageButton_Clicked(object sender, EventArgs e)
        {
            // Each click pushes a fresh bdnew instance.
            Navigation.PushAsync(new bdnew());
        }
    }
}
