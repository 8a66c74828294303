/*
 * Code-behind for a Xamarin.Forms page whose button click opens a bdnew page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class birth : ContentPage
    {
        public birth()
        {
            InitializeComponent();
        }

        void Button_Clicked(object sender, EventArgs e)
        {
            // PushAsync needs this page to be hosted in a NavigationPage.
            Navigation.PushAsync(new bdnew());
        }

    }
}
