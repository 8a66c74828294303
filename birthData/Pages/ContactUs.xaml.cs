/*
 * Tap handlers on this contact page open the text of the phone, email and website labels through
 * the device's URI handler, as WhatsApp, mail and web links.
 */
using birthData.Interfaces;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUs : ContentPage
    {
        public ContactUs()
        {
            InitializeComponent();
        }

        private void tapPhone_Tapped(object sender, EventArgs e)
        {
            try
            {
                // If building or opening the URI throws, the catch below shows a toast instead.
                Device.OpenUri(new Uri("whatsapp://send?phone=" + lblPhone.Text));
            }
            catch (Exception)
            {
                DependencyService.Get<IToastMessage>().Show("Whatsapp Not Found", false);
            }
        }

        private void tapMail_Tapped(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri("mailto:" + lblEmail.Text));
        }

        private void tapWebsite_Tapped(object sender, EventArgs e)
        {
            // The label text must be an absolute URI, because the single-argument Uri constructor
            // rejects relative strings.
            Device.OpenUri(new Uri(lblWebsite.Text));
        }
    }
}
