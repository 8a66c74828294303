/*
 * Shows a person's name and birth date, and rates phone, house and vehicle numbers typed in by the
 * user against that person. The constructor reads the birth data from stored application
 * properties. Each appearance, and each edit saved from the popup, rebuilds three empty result
 * lists, takes a life-path total of day, month and year together, and takes a birth value from the
 * day alone. Each button handler totals its entry's text and rates the total against the birth
 * value. It then adds the row to its own list unless an identical row is already there. The birth
 * value is read back from its label text, so that label must be filled before any rating.
 */
using birthData.Gen_Classes;
using birthData.Popups;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages.Numerology
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgMatchPartnerByVehHouseno : ContentPage
    {
        /// <summary>
        /// There is one result list for each kind of input; appear replaces each list rather than
        /// clearing it, so the list views are rebound at the same moment.
        /// </summary>
        ObservableCollection<clsresult> obbyPhoneno = new ObservableCollection<clsresult>();
        ObservableCollection<clsresult> obbyHouseNo = new ObservableCollection<clsresult>();
        ObservableCollection<clsresult> obbycarNo = new ObservableCollection<clsresult>();
        /// <summary>
        /// Birth parts are kept as strings; dd, mm and yy are joined in that order for the
        /// life-path total, and dd alone gives the birth value.
        /// </summary>
        string name;
        string dd;
        string mm;
        string yy;
        public pgMatchPartnerByVehHouseno()
        {
            InitializeComponent();
            this.BindingContext = this;
            string dob = "";
            // Input stored as an object under NumerologyInput wins; otherwise the JSON text under
            // bd is deserialized; with neither, fixed defaults fill every field so later totals
            // always have text.
            if (clsGen.CheckPropertiesContains("NumerologyInput"))
            {
                Models.bdshort data = (Models.bdshort)Application.Current.Properties["NumerologyInput"];
                name = data.Name;
                dob = data.Date + "/" + data.Month + "/" + data.Year;
                dd = data.Date;
                mm = data.Month;
                yy = data.Year;
            }
            else if (clsGen.CheckPropertiesContains("bd"))
            {
                Models.birthdata data = JsonConvert.DeserializeObject<Models.birthdata>(Application.Current.Properties["bd"].ToString());
                name = data.Name;
                dob = data.Date + "/" + data.Month + "/" + data.Year;
                dd = data.Date;
                mm = data.Month;
                yy = data.Year;
            }
            else
            {
                name = "Asha Verma";
                dob = "01/01/2000";
                dd = "01";
                mm = "01";
                yy = "2000";
            }
            this.lblName.Text = name;
            this.lblDOB.Text = dob;
        }
        protected override void OnAppearing()
        {
            appear();
        }
        void appear()
        {
            // Fresh collections drop every row rated against the previous birth data; setting
            // ItemsSource again makes the views show the new empty lists.
            obbyHouseNo = new ObservableCollection<clsresult>();
            obbyPhoneno = new ObservableCollection<clsresult>();
            obbycarNo = new ObservableCollection<clsresult>();

            listViewmbyHouse.ItemsSource = obbyHouseNo;
            listViewmbyPhone.ItemsSource = obbyPhoneno;
            listViewmbycarno.ItemsSource = obbycarNo;

            // For the defaults 01, 01 and 2000, the life-path total is taken over the text
            // "01012000", while the birth value uses only "01".
            lblLifepathno.Text = clsNumerology.calNumberTotal(dd + mm + yy).ToString();
            lblBNo.Text = clsNumerology.calNumberTotal(dd).ToString();
        }
        string getCompatibleRes(int no)
        {
            string friendlyNOs = clsNumerology.getFriendlyNums(no);
            string nonfriendlyNos = clsNumerology.getUNFriendlyNums(no);
            // This is a substring test of the birth value's text inside the string returned for
            // the entry's total. The friendly list is checked first, so a value found in both
            // lists rates Compatible, and one found in neither rates Neutral.
            if (friendlyNOs.Contains(lblBNo.Text))
            {
                return "Compatible";
            }
            else if (nonfriendlyNos.Contains(lblBNo.Text))
            {
                return "Uncompatible";
            }
            else
            {
                return "Neutral";
            }
            
        }
        void phonenumber_Clicked(System.Object sender, System.EventArgs e)
        {
            string phoneno = entphno.Text;
            int no = clsNumerology.calNumberTotal(phoneno);
            string res = getCompatibleRes(no);
            // A row equal in text, total and rating to an existing row is skipped, so pressing the
            // button twice on the same entry adds only one row.
            if(!obbyPhoneno.Any(x=>x.Name==phoneno && x.No==no.ToString() && x.Result == res))
            {
                obbyPhoneno.Add(new clsresult()
                {
                    Name = phoneno,
                    No = no.ToString(),
                    Result = res
                });
            }
        }
        void houseno_Click(System.Object sender, System.EventArgs e)
        {
            string houseno = enthouseno.Text;
            int no = clsNumerology.calNumberTotal(houseno);
            string res = getCompatibleRes(no);
            // Same duplicate rule as for phone numbers.
            if (!obbyHouseNo.Any(x => x.Name == houseno && x.No == no.ToString() && x.Result == res))
            {
                obbyHouseNo.Add(new clsresult()
                {
                    Name = houseno,
                    No = no.ToString(),
                    Result = res
                });
            }
        }
        void carno_Clicked(System.Object sender, System.EventArgs e)
        {
            string carno = entcarno.Text;
            int no = clsNumerology.calNumberTotal(carno);
            string res = getCompatibleRes(no);
            // Same duplicate rule as for phone numbers.
            if (!obbycarNo.Any(x => x.Name == carno && x.No == no.ToString() && x.Result == res))
            {
                obbycarNo.Add(new clsresult()
                {
                    Name = carno,
                    No = no.ToString(),
                    Result = res
                });
            }
        }
        async void editBd_CLick(System.Object sender, System.EventArgs e)
        {
            var popup = new bdShortInput();
            // The popup is pre-filled with the current birth fields so that it edits them rather
            // than starting blank.
            popup.dd = dd;
            popup.mm = mm;
            popup.yy = yy;
            popup.name = name;
            popup.appear = false;
            await PopupNavigation.Instance.PushAsync(popup);
            // Only a "save" result copies the popup's fields back and calls appear, which
            // recomputes both values and empties all three result lists.
            string result = await popup.PopupClosedTask;
            if (result == "save")
            {
                lblName.Text = popup.name;
                lblDOB.Text = popup.dd + "/" + popup.mm + "/" + popup.yy;
                dd = popup.dd;
                mm = popup.mm;
                yy = popup.yy;
                appear();
            }
            // Runs whatever the popup's result was, and closes every open popup.
            await PopupNavigation.Instance.PopAllAsync();
        }
        void imgHome_Tapped(System.Object sender, System.EventArgs e)
        {
            this.Navigation.PopAsync();
        }
    }
}
