/*
 * Collects a name, gender and birth date for a numerology report and hands them to the report page
 * through the shared Application.Current.Properties dictionary. On first appearance the form is
 * filled from an earlier submitted input, else from stored birth data JSON, else from fixed sample
 * values. The date is picked through three overlay views shown in turn (day, then month, then
 * year), each writing into the bound clsDateTime and the matching button text. Closing a view or
 * picking a year checks that the three button texts form a real calendar date, and reopens the day
 * view if they do not. Submitting copies the fields into the shared bdshort object, clears cached
 * prediction entries and pushes the report tab page.
 */
using System;
using birthData.DateTimePicker;
using birthData.Gen_Classes;
using birthData.Interfaces;
using birthData.Models;
using birthData.Pages.Numerology;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Color = Xamarin.Forms.Color;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class numerology : ContentPage
    {
        private readonly clsLanguage lang = new clsLanguage();
        /// <summary>
        /// Holds the form's values. OnAppearing replaces it with the stored object when an earlier
        /// submission exists, and show_Clicked stores this same instance back.
        /// </summary>
        private bdshort numero = new bdshort();
        /// <summary>
        /// Set after the first OnAppearing, so returning from the report page keeps what the user
        /// typed instead of reloading the form.
        /// </summary>
        public bool appear;
        private readonly DateTime now = DateTime.Now;
        private readonly clsDateTime dt = new clsDateTime();
        private Button btnPrevious;
        private Button btnCurrent;

        public numerology()
        {
            InitializeComponent();
            // Localises the title area and the main grid, which needs the controls that
            // InitializeComponent creates first.
            lang.LoadLanguage(stkTitle);
            lang.LoadLanguage(mainGrid);
            // Starts the picker's bound date at today, stored as unpadded strings such as 5 and 3
            // rather than 05 and 03.
            dt.Date = now.Day.ToString();
            dt.Month = now.Month.ToString();
            dt.Year = now.Year.ToString();
        }

        protected override void OnAppearing()
        {
            // The picker views bind to dt, so it is assigned on every appearance, not only the
            // first.
            BindingContext = dt;
            if (!appear)
            {
                if (clsGen.CheckPropertiesContains("NumerologyInput"))

                {
                    numero = (bdshort)Application.Current.Properties["NumerologyInput"];
                    // Gender is kept as a code: "1" is female.
                    rbtnFeMale.IsChecked = numero.gender == "1";
                }
                else if (clsGen.CheckPropertiesContains("bd"))
                {
                    // The bd entry is kept as a JSON string, while NumerologyInput holds the
                    // object itself. Its gender is a word, so any value other than Male selects
                    // female.
                    var bd = (birthdata)JsonConvert.DeserializeObject(Application.Current.Properties["bd"].ToString(),
                        typeof(birthdata));
                    numero.Name = bd.Name;
                    numero.Date = bd.Date;
                    numero.Month = bd.Month;
                    numero.Year = bd.Year;
                    if (bd.gender == "Male")
                        rbtnMale.IsChecked = true;
                    else
                        rbtnFeMale.IsChecked = true;
                }
                else
                {
                    // With no saved data, fixed sample values fill the form so a report can be
                    // shown straight away.
                    numero.Name = "Arun Mehta";
                    numero.Date = "01";
                    numero.Month = "01";
                    numero.Year = "2000";
                }

                EntName.Text = numero.Name;
                btnDate.Text = numero.Date;
                btnMonth.Text = numero.Month;
                btnyear.Text = numero.Year;

                appear = true;
            }
        }

        private void pickerloop(Picker pkr, int start, int ending, string selecteditem)
        {
            for (var a = start; a <= ending; a++) pkr.Items.Add(a.ToString());
            pkr.SelectedItem = selecteditem;
        }

        private void show_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(EntName.Text))
            {
                DependencyService.Get<IToastMessage>().Show("Enter Name First");
                return;
            }

            // Removing the cached prediction entries makes the report pages build them again for
            // this input rather than show results for an earlier one.
            Application.Current.Properties.Remove("Prediction");
            Application.Current.Properties.Remove("DailyPrediction");
            numero.Name = EntName.Text;
            numero.Date = btnDate.Text;
            numero.Month = btnMonth.Text;
            numero.Year = btnyear.Text;
            // The time fields are fixed at midnight because this form asks only for a date.
            numero.Hour = "0";
            numero.Minutes = "0";
            numero.Seconds = "0";
            if (rbtnMale.IsChecked)
                numero.gender = "0";
            else
                numero.gender = "1";
            numero.MyAPIKey = clsApi.MyAPIKey;
            // Both calculation flags are fixed here; the form offers no choice for them.
            numero.blnUseChaldean = true;
            numero.blnYasVowel = false;
            // The report page reads its input from this shared entry, so it must be written before
            // the page is pushed. OnAppearing also reloads it on a later visit.
            Application.Current.Properties["NumerologyInput"] = numero;
            var reportPage = new NumerologyTabPage();
            Navigation.PushAsync(reportPage);
        }

        private void Monthview_btnNextChange(object sender, EventArgs e)
        {
            Monthview.IsVisible = false;
            yearview.IsVisible = true;
        }

        private void Monthview_btnPreviousChange(object sender, EventArgs e)
        {
            Monthview.IsVisible = false;
            dateview.IsVisible = true;
        }

        private async void dateview_btnDateChange(object sender, EventArgs e)
        {
            var b = (Button)sender;
            dt.Date = (b.Text);
            btnDate.Text = b.Text;
            // The half-second pause leaves the chosen day visible before the month view replaces
            // it.
            await System.Threading.Tasks.Task.Delay(500);
            dateview.IsVisible = false;
            Monthview.IsVisible = true;
        }

        private void yearview_btnNextChange(object sender, EventArgs e)
        {
        }

        private void yearview_btnPreviousChange(object sender, EventArgs e)
        {
            yearview.IsVisible = false;
            Monthview.IsVisible = true;
        }

        private void yearview_btnYearChange(object sender, EventArgs e)
        {
            var b = (Button)sender;
            dt.Year = b.Text;
            btnyear.Text = b.Text;
            // Choosing a year ends the day, month and year sequence, so the date is validated here
            // as the close buttons do.
            yearview.IsVisible = false;
            CheckValidDateTime();
        }

        private void imgHome_Tapped(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        private void btnDate_Clicked(object sender, EventArgs e)
        {
            dateview.IsVisible = true;
        }

        private void btnMonth_Clicked(object sender, EventArgs e)
        {
            Monthview.IsVisible = true;
        }

        private void btnyear_Clicked(object sender, EventArgs e)
        {
            yearview.IsVisible = true;
        }

        private void dateview_btnNextChange(object sender, EventArgs e)
        {
            dateview.IsVisible = false;
            Monthview.IsVisible = true;
        }

        private async void Monthview_btnMonthChange(object sender, EventArgs e)
        {
            var b = (Button)sender;
            // The stored month number comes from the button's ClassId, not its Text.
            dt.Month = b.ClassId;
            btnMonth.Text = b.ClassId;
            await System.Threading.Tasks.Task.Delay(500);
            Monthview.IsVisible = false;
            yearview.IsVisible = true;
        }

        /// <summary>
        /// Used by every close button and by the failed date check, so that no overlay stays open
        /// afterwards.
        /// </summary>
        private void hideAllDtPickers()
        {
            dateview.IsVisible = false;
            Monthview.IsVisible = false;
            yearview.IsVisible = false;
        }

        private void dateview_btnClose(object sender, EventArgs e)
        {
            hideAllDtPickers();
            CheckValidDateTime();
        }

        private void yearview_btnClose(object sender, EventArgs e)
        {
            hideAllDtPickers();
            CheckValidDateTime();
        }

        private void Monthview_btnClose(object sender, EventArgs e)
        {
            hideAllDtPickers();
            CheckValidDateTime();
        }


        /// <summary>
        /// Validates by building a DateTime from the three button texts. For example, day 31 with
        /// month 4 throws because April has 30 days, and day 29 with month 2 and year 2001 throws
        /// because 2001 is not a leap year. Non-numeric text fails in Convert.ToInt32 and reaches
        /// the same catch.
        /// </summary>
        private async void CheckValidDateTime()
        {
            try
            {
                new DateTime(Convert.ToInt32(btnyear.Text), Convert.ToInt32(btnMonth.Text),
                    Convert.ToInt32(btnDate.Text));
            }
            catch (Exception)
            {
                await DisplayAlert("Kundli Chakra 2021 Lite", "Invalid Date", "Ok");
                // After the alert, the overlays are reset and the day view reopened, so the user
                // starts the day, month and year sequence again.
                hideAllDtPickers();
                dateview.IsVisible = true;
            }
        }
    }
}
