/*
 * Compares a partner's name or birth date with the user's own name number and lists each verdict.
 * The constructor loads the user's profile from application properties: a stored short input
 * first, then a serialized birth record, else fixed defaults. It shows the profile and puts its
 * name vibration number in lblvibrationno. Each match handler turns the entry into a number,
 * classifies it through getCompatibleRes against that label's text, and adds a row to one of two
 * list-bound collections. Editing the profile recomputes the label, so later matches use the new
 * number.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using birthData.Gen_Classes;
using birthData.Interfaces;
using birthData.Models;
using birthData.Popups;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages.Numerology
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgMatchPartnerBynameDate : ContentPage
    {
        /// <summary>
        /// The popup is seeded from this profile, but its result is written only to the labels, so
        /// these fields keep the constructor's values.
        /// </summary>
        bdshort numero = new bdshort();
        ObservableCollection<clsresult> obbyname = new ObservableCollection<clsresult>();
        ObservableCollection<clsresult> obbyDOB = new ObservableCollection<clsresult>();

        public pgMatchPartnerBynameDate()
        {
            InitializeComponent();
            this.BindingContext = this;
            // The lists are bound to observable collections, so every Add or Clear below refreshes
            // them without resetting ItemsSource.
            listViewm.ItemsSource = obbyname;
            listViewmbyDOB.ItemsSource = obbyDOB;
            string str = "";
            if (clsGen.CheckPropertiesContains("NumerologyInput"))
            {
                numero = (bdshort)Application.Current.Properties["NumerologyInput"];

            }
            else if (clsGen.CheckPropertiesContains("bd"))
            {
                birthdata bd = JsonConvert.DeserializeObject<birthdata>(Application.Current.Properties["bd"].ToString());
                numero.Name = bd.Name;
                numero.Date = bd.Date;
                numero.Month = bd.Month;
                numero.Year = bd.Year;

            }
            else
            {
                numero.Name = "Arjun Mehta";
                numero.Date = "01";
                numero.Month = "01";
                numero.Year = "2000";
            }

            str = numero.Name;
            lblName.Text = str;
            lblDOB.Text = numero.Date + "/" + numero.Month + "/" + numero.Year;
            lblvibrationno.Text = clsNumerology.getNameNum(lblName.Text, true);
        }

        private void matchbyname_Click(object sender, EventArgs e)
        {
            if(string.IsNullOrEmpty(EntName.Text))
            {
                DependencyService.Get<IToastMessage>().Show("Enter Name First");
                return;
            }
            int no = Convert.ToInt32(clsNumerology.getNameNum(EntName.Text, true));
            String res = getCompatibleRes(no);

            // A row is skipped only if name, number and verdict all match, so after a profile edit
            // the same name can appear again with a different verdict.
            if (!obbyname.Any(x => x.Name == EntName.Text && x.No == no.ToString() && x.Result == res))
            {
                obbyname.Add(new clsresult { Name = EntName.Text, No = no.ToString(), Result = res });
            }
           
        }

        private void matchbyDOB_CLick(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(EntDD.Text) || string.IsNullOrEmpty(EntMM.Text) || string.IsNullOrEmpty(EntYY.Text))
            {
                DependencyService.Get<IToastMessage>().Show("Enter Correct Date of Birth");
                return;
            }
            // The day, month and year texts are joined without separators before totalling, e.g.
            // "01", "01", "2000" become "01012000".
            int no = clsNumerology.calNumberTotal(EntDD.Text + EntMM.Text + EntYY.Text);
            String res = getCompatibleRes(no);

            if (!obbyDOB.Any(x => x.Name == EntDD.Text + "/" + EntMM.Text + "/" + EntYY.Text && x.No == no.ToString() && x.Result == res))
            {
                obbyDOB.Add(new clsresult { Name = EntDD.Text + "/" + EntMM.Text + "/" + EntYY.Text, No = no.ToString(), Result = res });
            }
            
        }

        private void eraser_Click(object sender, EventArgs e)
        {
            obbyname.Clear();
        }

        private void eraser1_Click(object sender, EventArgs e)
        {
            obbyDOB.Clear();
        }

        string getCompatibleRes(int no)
        {
            string str = clsNumerology.getFriendlyNums(no);
            string str1 = clsNumerology.getUNFriendlyNums(no);
            // The check is a substring match on the returned text, and the friendly list is tested
            // first, so a number found in both lists counts as "Compatible".
            if (str.Contains(lblvibrationno.Text))
                return "Compatible";
            else if (str1.Contains(lblvibrationno.Text))
                return "Uncompatible";
            else
                return "Neutral";
        }

        async void editBd_CLick(object sender, EventArgs e)
        {
            var popup = new bdShortInput { appear = false, dd = numero.Date, mm = numero.Month, yy = numero.Year, name = numero.Name };

            await PopupNavigation.Instance.PushAsync(popup);
            // Awaiting the close task means the popup's fields are read only after the user has
            // finished editing.
            await popup.PopupClosedTask;
            lblName.Text = popup.name;
            lblDOB.Text = popup.DOB;
            lblvibrationno.Text = clsNumerology.getNameNum(lblName.Text, true);
        }

        void imgHome_Tapped(object sender, EventArgs e)
        {
            // The pop is not awaited, so the handler returns before the navigation completes.
            Navigation.PopAsync();
        }
    }
}
