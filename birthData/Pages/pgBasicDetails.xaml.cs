/*
 * Fills the horoscope's title page from the birth data held in clsAstroCalc and its longitudes pp,
 * all worked out on the device without any request. Once the page is filled, appear stops later
 * appearances from filling it again. Without data the method returns early, appear stays false,
 * and the next appearance tries again.
 */
using birthData.AstroClasses;
using birthData.Gen_Classes;
using birthData.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    /// <summary>The title page of the horoscope: the birth record and its lagna, rashi, nakshatra and tithi.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgBasicDetails : ContentPage
    {
        public bool appear;

        public pgBasicDetails()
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
            if (bd == null || clsAstroCalc.pp == null)
                return;
            // The sign index is the longitude divided by 30, e.g. 100 gives 3.33, so index 3. The
            // nakshatra span is 360/27 = 13.33°, so 100 gives 7.5, so index 7. The indices stay in
            // range only for longitudes from 0 up to, but not including, 360.
            string[] rashis = clsAstroCalc.getRashiNames(), naks = clsAstroCalc.getNakNames();
            lblName.Text = bd.Name;
            lblBirth.Text = clsLanguage.getDateofBirthString(bd.Date, bd.Month, bd.Year, bd.Hour, bd.Minutes, bd.Seconds, true);
            lblPlace.Text = bd.Place + ", " + bd.Country;
            lblCoordinates.Text = bd.Lattitude + "  " + bd.Longitude + "  " + clsLanguage.getLanguageString("Time Zone") + " " + bd.TimeZone;
            lblLagna.Text = clsLanguage.getLanguageString("Lagna") + ": " + clsLanguage.getLanguageString(rashis[(int)(clsAstroCalc.pp[0] / 30)]);
            lblRashi.Text = clsLanguage.getLanguageString("Rashi") + ": " + clsLanguage.getLanguageString(rashis[(int)(clsAstroCalc.pp[2] / 30)]);
            lblNakshatra.Text = clsLanguage.getLanguageString("Nakshatra") + ": " + clsLanguage.getLanguageString(naks[(int)(clsAstroCalc.pp[2] / (360.0 / 27))]);
            // Tithi is shown as it is held, without translation.
            lblTithi.Text = clsLanguage.getLanguageString("Tithi") + ": " + clsAstroCalc.Tithi;
            lblWarTime.Text = clsLanguage.getLanguageString("War Time") + ": " + bd.WartimeSign + bd.WarTimeHour + ":" + bd.WarTimeMin;
            // The int is cast to the Ayanamsa enum and shown by its member name, or as the number
            // if no member has that value.
            lblAyanamsa.Text = clsLanguage.getLanguageString("Ayanamsa") + ": " + (Ayanamsa)bd.ayanmasa;
            appear = true;
        }
    }
}
