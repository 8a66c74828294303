/*
 * Compares the Lo-Shu grids of two people as partners. When the page appears, it fills the first
 * person from the stored NumerologyInput value and sets the second person's date to today. The
 * date buttons open a popup picker and copy the chosen day, month and year back into the button
 * texts. Showing the report rebuilds two Loshugrid views. When the second view raises generated,
 * each view's number list is checked against the other, and the numbers one person has that the
 * other lacks are shown in two labels.
 */
using System;
using birthData.Gen_Classes;
using birthData.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;

namespace birthData.Pages.Numerology
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgCompatibilityPArtner : ContentPage
    {
        Button btnPrevious;
        Button btnCurrent;
        Button btnPrevious1;
        Button btnCurrent1;
        ContentViews.Loshugrid loshu1;
        ContentViews.Loshugrid loshu2;
        Frame frm;
        bdshort numero = new bdshort();
        clsDateTime dt = new clsDateTime();
        clsDateTime dt1 = new clsDateTime();
        /// <summary>
        /// A single label reused by every report; each click wraps it in a new frame placed between
        /// the two grids.
        /// </summary>
        Label lbl = new Label();
        public pgCompatibilityPArtner()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            var t = DateTime.Now;
            // The Lo-Shu Matching tile stores NumerologyInput before it opens this page.
            numero = (bdshort)Application.Current.Properties["NumerologyInput"];
            EntName.Text = numero.Name;
            btnDate.Text = numero.Date;
            btnMonth.Text = numero.Month;
            btnyear.Text = numero.Year;
            // Gender "1" makes the first person female and the partner male; "0" and any other
            // value give a male first person and a female partner.
            if (numero.gender == "0")
            {
                rbtnMale.IsChecked = true;
                rbtnFeMale1.IsChecked = true;
            }
            else if (numero.gender == "1")
            {
                rbtnFeMale.IsChecked = true;
                rbtnMale1.IsChecked = true;
            }
            else
            {
                rbtnMale.IsChecked = true;
                rbtnFeMale1.IsChecked = true;
            }
            // OnAppearing runs each time the page is shown, so the partner's date is reset to
            // today on every appearance.
            btnDate1.Text = t.Day.ToString();
            btnMonth1.Text = t.Month.ToString();
            btnyear1.Text = t.Year.ToString();
        }
        async void openDatePicker1(int popup = 0)
        {
            // The last argument comes from the button pressed: 0 for day, 1 for month, 2 for year.
            var popdp = new DateTimePicker.DatePkr(btnDate1.Text, btnMonth1.Text, btnyear1.Text, popup);
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popdp);
            // Waiting for the popup to close means the texts are read only after the user has
            // finished picking.
            await popdp.PopupClosedTask;
            btnDate1.Text = popdp.date;
            btnMonth1.Text = popdp.month;
            btnyear1.Text = popdp.year;
        }
        async void openDatePicker(int popup = 0)
        {
            var popdp = new DateTimePicker.DatePkr(btnDate.Text, btnMonth.Text, btnyear.Text, popup);
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popdp);
            await popdp.PopupClosedTask;
            btnDate.Text = popdp.date;
            btnMonth.Text = popdp.month;
            btnyear.Text = popdp.year;
        }
        async void btnDate_Clicked(object sender, EventArgs e)
        {
            openDatePicker(0);

        }

        void btnMonth_Clicked(object sender, EventArgs e)
        {
            openDatePicker(1);
        }

        void btnyear_Clicked(object sender, EventArgs e)
        {
            openDatePicker(2);
        }

        async void btnDate1_Clicked(object sender, EventArgs e)
        {
            openDatePicker1(0);
        }

        void btnMonth1_Clicked(object sender, EventArgs e)
        {
            openDatePicker1(1);
        }

        void btnyear1_Clicked(object sender, EventArgs e)
        {
            openDatePicker1(2);
        }
        void btnShowReport_Clicked(object sender, EventArgs e)
        {
            showLoshuGrid.Children.Clear();
            // Each click builds new grid views, so the generated subscription below never piles up
            // on an old view.
            loshu1 = new ContentViews.Loshugrid
            {
                dd = btnDate.Text,
                mm = btnMonth.Text,
                yy = btnyear.Text,
                name = EntName.Text,
                showmissingnumbers = true,
                personno = "for 1st person " + EntName.Text + ": "
            };
            loshu2 = new ContentViews.Loshugrid
            {
                dd = btnDate1.Text,
                mm = btnMonth1.Text,
                yy = btnyear1.Text,
                name = EntName1.Text,
                showmissingnumbers = true,
                personno = "for 2nd person " + EntName1.Text + ": "

            };
            // Only the second grid is subscribed, and the handler reads both grids' nos lists at
            // that point.
            loshu2.generated += Loshugridgenerated;

            showLoshuGrid.Children.Add(loshu1);

            frm = new Frame { HasShadow = true, Padding = 5, BackgroundColor = Color.White };
            frm.Content = lbl;
            showLoshuGrid.Children.Add(frm);
            showLoshuGrid.Children.Add(loshu2);

        }
        private void Loshugridgenerated(object sender, EventArgs e)
        {
            // These are copies, so RemoveAll below changes only the copies and never the grids'
            // own lists.
            var nos1 = loshu1.nos.Select(x => x).ToList();
            var nos2 = loshu2.nos.Select(x => x).ToList();

            var no1s = loshu1.nos.Select(x => x).ToList();
            var no2s = loshu2.nos.Select(x => x).ToList();
            // This removes from the partner's copy every entry that Find locates in the first
            // person's list. For string entries "1","5" and "5","7", the result is "7", and the
            // label reads "...: 7".
            no2s.RemoveAll(p => no1s.Find(p2 => p2 == p) == null ? false : true);
            if (no2s.Count > 0)
            {
                lbl.Text = "No Fulfilled by Partner " + EntName.Text + ": " + string.Join(",", no2s);
                frm.IsVisible = true;
            }
            else
            {
                frm.IsVisible = false;
                lbl.Text = "";
            }

            // This is the same check in the other direction, leaving the first person's numbers
            // that the partner lacks. If none are left, the frame is hidden and the label is
            // cleared.
            nos1.RemoveAll(p => nos2.Find(p2 => p2 == p) == null ? false : true);
            if (nos1.Count > 0)
            {
                framelbl.IsVisible = true;
                lblfulfilled.Text = "No Fulfilled by Partner " + EntName1.Text + ": " + string.Join(",", nos1);
            }
            else
            {
                framelbl.IsVisible = false;
                lblfulfilled.Text = "";
            }


        }
    }
}
