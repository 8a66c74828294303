using birthData.Gen_Classes;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;

namespace birthData.Popups
{
    /// <summary>
    /// The name, date of birth and gender numerology works from. Save (a name and a real date) gives "save"
    /// through PopupClosedTask, Cancel "cancel"; either closes the popup.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class bdShortInput : Rg.Plugins.Popup.Pages.PopupPage
    {
        readonly TaskCompletionSource<string> closed = new TaskCompletionSource<string>();

        public bdShortInput()
        {
            InitializeComponent();
        }

        public Task<string> PopupClosedTask => closed.Task;
        public string dd { get; set; }
        public string mm { get; set; }
        public string yy { get; set; }
        public string name { get; set; }
        /// <summary>"Male" or "Female".</summary>
        public string gender { get; set; }
        /// <summary>The date as dd/mm/yyyy: the one given until Save changes it.</summary>
        public string DOB => dd + "/" + mm + "/" + yy;
        /// <summary>False until the popup has shown the values it was given.</summary>
        public bool appear { get; set; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (appear)
                return;
            entName.Text = name;
            entDD.Text = dd;
            entMM.Text = mm;
            entYY.Text = yy;
            rbtnFemale.IsChecked = gender == "Female" || gender == "1";
            rbtnMale.IsChecked = !rbtnFemale.IsChecked;
            appear = true;
        }

        async void btnSave_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(entName.Text))
            {
                await DisplayAlert(clsGen.appname, "Enter a Valid Name", "Ok");
                return;
            }
            try
            {
                new DateTime(Convert.ToInt32(entYY.Text), Convert.ToInt32(entMM.Text), Convert.ToInt32(entDD.Text));
            }
            catch (Exception)
            {
                await DisplayAlert(clsGen.appname, "Invalid Date", "Ok");
                return;
            }
            name = entName.Text.Trim();
            dd = entDD.Text;
            mm = entMM.Text;
            yy = entYY.Text;
            gender = rbtnFemale.IsChecked ? "Female" : "Male";
            await close("save");
        }

        /// <summary>Edits the numerology input in this popup; on Save stores it and gives it, else null.</summary>
        public static async Task<Models.bdshort> editNumerologyInput()
        {
            var input = clsGen.getNumeroData();
            var popup = new bdShortInput { dd = input.Date, mm = input.Month, yy = input.Year, name = input.Name, gender = input.gender };
            await PopupNavigation.Instance.PushAsync(popup);
            if (await popup.PopupClosedTask != "save")
                return null;
            input.Name = popup.name;
            input.Date = popup.dd;
            input.Month = popup.mm;
            input.Year = popup.yy;
            input.gender = popup.gender == "Male" ? "0" : "1";
            Xamarin.Forms.Application.Current.Properties["NumerologyInput"] = input;
            return input;
        }

        async void btnCancel_Clicked(object sender, EventArgs e) => await close("cancel");

        async Task close(string result)
        {
            if (PopupNavigation.Instance.PopupStack.Contains(this))
                await PopupNavigation.Instance.RemovePageAsync(this);
            closed.TrySetResult(result);
        }
    }
}
