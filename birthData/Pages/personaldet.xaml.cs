/*
 * Edits the family and contact details of a birth record kept as JSON text under the "bd"
 * application property. The constructor translates the page when the default language is not
 * English, then fills the entries from any stored record. Saving requires phone and email, copies
 * the entries onto the stored record or a new one, writes it back as JSON and opens bdnew.
 */
using System;
using birthData.Gen_Classes;
using birthData.Models;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class personaldet : ContentPage
    {
        clsLanguage lang = new clsLanguage();
        public personaldet()
        {
            InitializeComponent();
            // The translation lookup runs only for non-English settings; the page's own strings
            // are used for English.
            if (clsAppSettings.DefaultLanguage != language.English)
            {
                lang.LoadLanguage(mainGrid);
                Title = clsLanguage.getLanguageString(Title);
            }

            // Filling runs only when a record exists, so a first visit starts with empty entries.
            if (Application.Current.Properties.ContainsKey("bd"))
            {
                loadFilledValues();
            }
        }

        private void loadFilledValues()
        {
            birthdata bd=new birthdata();
            // The property holds JSON text, which is parsed back into a record here.
            bd= JsonConvert.DeserializeObject<birthdata>(Application.Current.Properties["bd"].ToString());
            entgfather.Text = bd.GrandFather;
            entgMonther.Text = bd.GrandMother;
            entMother.Text = bd.MotherName;
            entFather.Text = bd.FatherName;
            entGotra.Text = bd.Gotra;
            entCaste.Text = bd.Cast;
            entPhone.Text = bd.Phone;
            entEmail.Text = bd.Email;
        }

        async void Button_Clicked(object sender, EventArgs e)
        {
            // Phone is checked first, so only one missing field is reported per tap;
            // whitespace-only text passes.
            if (string.IsNullOrEmpty(entPhone.Text))
            {
                await DisplayAlert("OOPS...", "Phone Required","OK");
                return;
            }
            if (string.IsNullOrEmpty(entEmail.Text))
            {
                await DisplayAlert("OOPS...", "Email Required", "OK");
                return;
            }

            // Fields not set below keep the stored values of the current record, if there is one.
            birthdata S = Application.Current.Properties.ContainsKey("bd") ? JsonConvert.DeserializeObject<birthdata>(Application.Current.Properties["bd"].ToString()) : new birthdata();
            S.GrandFather = entgfather.Text;
            S.GrandMother = entgMonther.Text;
            S.FatherName = entFather.Text;
            S.MotherName = entMother.Text;
            S.Email = entEmail.Text;
            S.Phone = entPhone.Text;
            S.Cast = entCaste.Text;
            S.Gotra = entGotra.Text;

            // This replaces the previous "bd" value with the merged record.
            Application.Current.Properties["bd"] = JsonConvert.SerializeObject(S);
            await DisplayAlert("Success", "Values Stored", "OK");

            // The next page opens only after the success alert is dismissed.
            await Navigation.PushAsync(new bdnew());

        }
    }
}
