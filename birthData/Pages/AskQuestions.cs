/*
 * Code-behind for a question form that is prefilled with the logged-in user's contact details, a
 * birth place and the asking price, and that collects up to four life events, each with a date and
 * time, into the shared view model. OnAppearing runs one-time setup on the first appearance only,
 * but chooses the place again each time the page appears. This lets a place picked on the search
 * page fill the form on return. The event, date and time pickers of each row are linked through
 * their ClassId and a name scope built in the constructor, and every change rebuilds the event
 * lists through setEvents.
 */
using birthData.Models;
using birthData.ViewModels;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AskQuestions : ContentPage
    {
        /// <summary>
        /// Filled on the first appearance from the stored login credential and copied into both the
        /// view model and the entry fields.
        /// </summary>
        clsUserDetails user;
        /// <summary>
        /// Shows the activity indicator, then waits 200 ms, so a caller that awaits it resumes only
        /// after that delay.
        /// </summary>
        async Task startindicator()
        {
            activity.IsRunning = true;
            activity.IsEnabled = true;
            activity.IsVisible = true;
            await Task.Delay(200);
        }
        void stopindicator()
        {
            activity.IsEnabled = false;
            activity.IsVisible = false;
            activity.IsRunning = false;
        }
        /// <summary>
        /// Serves as the page's BindingContext, so the form and the handlers below read and write
        /// the same question object.
        /// </summary>
        askQuestionVM vm = new askQuestionVM();
        /// <summary>
        /// Guards the one-time setup in OnAppearing, so returning from the place search does not
        /// overwrite fields the user has edited.
        /// </summary>
        bool appear = false;

        /// <summary>
        /// One list instance backs all four pickers, so the same event can be chosen in more than
        /// one row.
        /// </summary>
        List<string> events = new List<string> { "Date of Marriage", "Joining of Service/Job", "Starting New Business", "Purchase of Vehicle", "Purchase of Land/Property", "Birth Date of Spouse", "Birth Date of First Child", "Birth Date of Father", "Birth Date of Mother", "Birth Date of Brother", "Birth Date of Sister", "Accident", "Death in Family" };
        public AskQuestions()
        {
            InitializeComponent();
            // The view is built in code: its named parts are registered so that FindByName finds them.
            var names = new Xamarin.Forms.Internals.NameScope();
            foreach (var field in GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance))
                if (field.GetValue(this) is Element element)
                    ((Xamarin.Forms.Internals.INameScope)names).RegisterName(field.Name, element);
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, names);
            // Bound only after the names are registered, so FindByName("pkr" + i) and similar
            // lookups succeed from the first appearance on.
            BindingContext = vm;
            
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!appear)
            {
                user = Gen_Classes.clsGen.getLoginCredential();
                loadprice();
                var dtnow = DateTime.Now;
                vm.ask.name = user.Name;
                vm.ask.email = user.Email;
                vm.ask.phone = user.Phone;
                entMob.Text = user.Phone;
                entname.Text = user.Name;
                rntemail.Text = user.Email;
                // Sets time pickers tpkr1 to tpkr4, each to the current hour, minute and second.
                for (int i = 1; i < 5; i++)
                {

                    ((TimePicker)FindByName("tpkr" + i)).Time = new TimeSpan(dtnow.Hour, dtnow.Minute, dtnow.Second);
                }
                appear = true;
            }

            // Place precedence: a place stored under "OtherPlace" first, then the current birth
            // data, then a fixed default place.
            if (Application.Current.Properties.ContainsKey("OtherPlace"))
            {
                var p = (placeList)Application.Current.Properties["OtherPlace"];
                vm.ask.place = p.placename;
                vm.ask.country = p.country;
                entLatt.Text = p.latitude + p.latsign;
                entLong.Text = p.longitude + p.longsign;
                btnsearchplace.Text = p.placename + "," + p.cityname + "," + p.country;
                // Removed once read so the chosen place is applied only once, and later
                // appearances fall through to the other sources.
                Application.Current.Properties.Remove("OtherPlace");
                return;
            }
            if (AstroClasses.clsAstroCalc.currentBirthdta != null)
            {
                vm.ask.place = AstroClasses.clsAstroCalc.currentBirthdta.Place;
                vm.ask.country = AstroClasses.clsAstroCalc.currentBirthdta.Country;
                entLatt.Text = AstroClasses.clsAstroCalc.currentBirthdta.Lattitude;
                entLong.Text = AstroClasses.clsAstroCalc.currentBirthdta.Longitude;
                btnsearchplace.Text = AstroClasses.clsAstroCalc.currentBirthdta.Place + ", " + AstroClasses.clsAstroCalc.currentBirthdta.City + ", " + AstroClasses.clsAstroCalc.currentBirthdta.Country;
                return;
            }
            else
            {
                var p = new placeList() { placename = "Delhi", cityname = "Delhi", country = "India", latitude = "28.40", longitude = "77.13", latsign = "N", longsign = "E", statename = "Delhi", Timezone = "5.30", zone = "82.30", zonesign = "E" };
                vm.ask.place = p.placename;
                vm.ask.country = p.country;
                entLatt.Text = p.latitude + p.latsign;
                entLong.Text = p.longitude + p.longsign;
                btnsearchplace.Text = p.placename + "," + p.cityname + "," + p.country;
            }
        }
        /// <summary>
        /// Besides the price, this also gives the four event pickers their items, which happens
        /// before the request so a failed call still leaves them usable.
        /// </summary>
        void loadprice()
        {
            pkr1.ItemsSource = events;
            pkr2.ItemsSource = events;
            pkr3.ItemsSource = events;
            pkr4.ItemsSource = events;
            try
            {
                string jsonStr = clsApi.webResponsePost(JsonConvert.SerializeObject(new { token = vm.ask.token, userID = vm.ask.uid }), "https://api.astroservice.example/askQuestion/AskAmt");
                // Amounts are read only when the first status element is "1"; otherwise, or on any
                // exception, the labels keep their current text.
                if (clsApi.chkErrstatus(jsonStr)[0] == "1")
                {
                    var dt = JsonConvert.DeserializeObject<Dictionary<string, string>>(jsonStr);
                    vm.Amount = Convert.ToDouble(dt["AskAmnt"]);
                    vm.ask.PaidAmount = Convert.ToDouble(dt["DiscountAmnt"]);
                    // Percentage saved, e.g. AskAmnt 500 and DiscountAmnt 400 give 100 - (400 *
                    // 100 / 500) = 20.
                    vm.Discount = 100 - ((vm.ask.PaidAmount * 100) / vm.Amount);
                    lblofferdiscount.Text = "Special Offer " + vm.Discount.ToString() + "% off on ";
                    lbloldAmount.Text = vm.Amount.ToString();
                    lblnewAmount.Text = " : " + vm.ask.PaidAmount.ToString();
                }
            }
            catch (Exception ex)
            {
            }
        }
        private async void btnSeachPlace(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new searchplace() { SavingType = 4 });
        }

        private void rbtnMale_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // Gender 0 when the male button is checked, 1 otherwise.
            if (rbtnMale.IsChecked)
                vm.ask.gender = 0;
            else
                vm.ask.gender = 1;
        }
        /// <summary>
        /// Rebuilds both event lists from all four rows, whichever row j (the ClassId of the
        /// control that changed) is, so a change in row 1 keeps the events of rows 2 to 4.
        /// </summary>
        void setEvents(string j)
        {
            vm.ask.lstEvents.Clear();
            vm.ask.lstEventsdt.Clear();
            for (int i = 1; i <= 4; i++)
            {
                Picker pkr = (Picker)FindByName("pkr" + i);
                DatePicker dpkr = (DatePicker)FindByName("dpkr" + i);
                TimePicker tpkr = (TimePicker)FindByName("tpkr" + i);
                try
                {
                    // A row with no event chosen throws here, before either Add, so it is skipped
                    // whole and both lists stay index-aligned; e.g. rows 1 and 3 filled give two
                    // entries.
                    string evt = pkr.SelectedItem.ToString();
                    DateTime dt = new DateTime(dpkr.Date.Year, dpkr.Date.Month, dpkr.Date.Day, tpkr.Time.Hours, tpkr.Time.Minutes, tpkr.Time.Seconds);
                    vm.ask.lstEvents.Add(evt);
                    vm.ask.lstEventsdt.Add(dt);
                }
                catch (NullReferenceException nullerr)
                {
                }
            }
        }
        private void exp_Tapped(object sender, EventArgs e)
        {
            if (expander.IsExpanded)
            {
                img.Source = "dropup.png";
            }
            else
                img.Source = "dropdown.png";
        }

        private void pkr_SelectedIndexChanged(object sender, EventArgs e)
        {
            Picker pkr = (Picker)sender;
            // ClassId holds the row number 1 to 4, so focus moves from this row's event picker to
            // its date picker, and from there to its time picker.
            DatePicker dpkr = (DatePicker)FindByName("dpkr" + pkr.ClassId);
            dpkr.Focus();
            setEvents(pkr.ClassId);

        }

        private void dpkr_DateSelected(object sender, DateChangedEventArgs e)
        {
            DatePicker dpkr = (DatePicker)sender;
            TimePicker tpkr = (TimePicker)FindByName("tpkr" + dpkr.ClassId);
            tpkr.Focus();
            setEvents(dpkr.ClassId);
        }

        private void imgHome_Tapped(object sender, EventArgs e)
        {
            // Not awaited, so the handler returns before the navigation completes.
            Navigation.PopToRootAsync();
        }

        /// <summary>
        /// A time change is recorded only when its picker loses focus, not while the time is being
        /// adjusted.
        /// </summary>
        private void tpkr_Unfocused(object sender, FocusEventArgs e)
        {
            TimePicker tpkr = (TimePicker)sender;
            setEvents(tpkr.ClassId);
        }
    }
}
