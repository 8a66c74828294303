/*
 * Collects birth details for two people on one page and stores the pair as JSON under the "bdMM"
 * application property. The date buttons start at today's date and the time pickers at the clock
 * time on first appearance. Records and places left in application properties by other pages are
 * copied into the entries when the page appears, and then removed. Each person's date is picked
 * through three overlaid views (day, month, year) that pass control to one another. Open and save
 * each need a stored login and a permission check. Saving asks for a folder and file name in a
 * popup and writes one person's record as a JSON line in a text file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using birthData.Gen_Classes;
using birthData.Models;
using birthData.Popups;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class match : ContentPage
    {
        /// <summary>
        /// Applied once in the constructor, to the title stack and to the main grid.
        /// </summary>
        clsLanguage lang = new clsLanguage();
        /// <summary>
        /// Stays false until the first OnAppearing finishes. It stops later appearances from
        /// resetting the time pickers to the clock.
        /// </summary>
        bool appeared;
        public match()
        {
            InitializeComponent();
            lang.LoadLanguage(stkTitle);
            lang.LoadLanguage(mainGrid);

            // Only the date buttons are set here. The time pickers are filled in OnAppearing.
            loadButtonValues();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Each pending record is removed once it has been applied, so coming back to the page
            // keeps the user's edits.
            if (Xamarin.Forms.Application.Current.Properties.ContainsKey("SelectedBirthDataMale"))
            {
                // The record is stored as a JSON string. The male key is checked before the
                // generic key, and only one of them is applied per appearance. If both are
                // present, the generic record waits for the next appearance.
                birthData.Models.birthdata bd = JsonConvert.DeserializeObject<birthData.Models.birthdata>(Xamarin.Forms.Application.Current.Properties["SelectedBirthDataMale"].ToString());
                setEntryValuesFirstPerson(bd);
                Xamarin.Forms.Application.Current.Properties.Remove("SelectedBirthDataMale");
            }
            else if (Xamarin.Forms.Application.Current.Properties.ContainsKey("SelectedBirthData"))
            {
                birthData.Models.birthdata bd = JsonConvert.DeserializeObject<birthData.Models.birthdata>(Xamarin.Forms.Application.Current.Properties["SelectedBirthData"].ToString());
                setEntryValuesFirstPerson(bd);
                Xamarin.Forms.Application.Current.Properties.Remove("SelectedBirthData");
            }
            else if (!appeared)
            {
                // With no pending record, the first appearance sets the time picker to the current
                // clock time.
                Mtime.Time = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
            }

            // The second person's check is independent of the first, so both people can be filled
            // in a single appearance.
            if (Xamarin.Forms.Application.Current.Properties.ContainsKey("SelectedBirthDataFemale"))
            {
                birthData.Models.birthdata bd = JsonConvert.DeserializeObject<birthData.Models.birthdata>(Xamarin.Forms.Application.Current.Properties["SelectedBirthDataFemale"].ToString());
                setEntryValuesSecondPerson(bd);
                Xamarin.Forms.Application.Current.Properties.Remove("SelectedBirthDataFemale");
            }
            else if (!appeared)
            {
                Ftime.Time = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
            }
            // Set only after both people are handled, so both pickers get the clock time on the
            // first appearance.
            appeared = true;
        }

        private void setEntryValuesFirstPerson(birthData.Models.birthdata bd)
        {
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");
            
            EntMName.Text = bd.Name;
            // Only the exact string "Female" checks this button. Any other value, including null,
            // sets it unchecked.
            rbtnFemale1.IsChecked = bd.gender == "Female" ? true : false;
            btnyearMale.Text = bd.Year;
            btnMonthMale.Text = bd.Month;
            btnDateMale.Text = bd.Date;
            // The time parts are strings. Convert.ToInt32 turns null into 0 and throws on
            // non-numeric text. For example, "10", "5" and "0" give 10:05:00.
            Mtime.Time = new TimeSpan(Convert.ToInt32(bd.Hour), Convert.ToInt32(bd.Minutes), Convert.ToInt32(bd.Seconds));
            // The coordinates and time zone are copied as text without any parsing.
            setLattLongValueFirstPerson(bd.Lattitude, bd.Longitude,bd.TimeZone);
        }

        async void setLattLongValueFirstPerson(string latitude, string longitude, string Zone)
        {
            entTimezoneMale.Text = Zone;
            entLattMale.Text = latitude;
            entLongMale.Text = longitude;
        }
        private void setEntryValuesSecondPerson(birthData.Models.birthdata bd)
        {
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");
            EntFName.Text = bd.Name;
            // Same rule as for the first person: only an exact "Female" checks this button.
            rbtnFemale2.IsChecked = bd.gender == "Female" ? true : false;
            btnyearFemale.Text = bd.Year;
            btnMonthFemale.Text = bd.Month;
            btnDateFemale.Text = bd.Date;
            // Same conversion as for the first person. Null parts become 0, and non-numeric parts
            // throw.
            Ftime.Time = new TimeSpan(Convert.ToInt32(bd.Hour), Convert.ToInt32(bd.Minutes), Convert.ToInt32(bd.Seconds));
           
            setLattLongValueSecondPerson(bd.Lattitude, bd.Longitude,bd.TimeZone);
        }

        async void setLattLongValueSecondPerson(string latitude, string longitude,string Zone)
        {
            entTimezoneFemale.Text = Zone;
            entLattFemale.Text = latitude;
            entLongFemale.Text = longitude;
        }

        private async void btnSubmit_Click(object sender, EventArgs e)
        {
            // The pair is stored only when both dates are valid. An invalid date raises the alert
            // and reopens the day picker.
            if (!await validatedateFeMale() || !await validatedateMale())
                return;
            // A snapshot of both people is taken at the moment of submit and stored under "bdMM"
            // as JSON.
            Xamarin.Forms.Application.Current.Properties["bdMM"] = JsonConvert.SerializeObject(getbdMM());
        }

        birthData.Models.clsBirthdataMM getbdMM()
        {
            // Captured once so that every component comes from the same instant.
            DateTime trANSITtIME = DateTime.Now;
            // The hour, minute and second values have no padding, so 09:05 is stored as "9" and
            // "5". The key comes from clsApi. The transit time is rebuilt from its parts, which
            // drops any fraction of a second: 10:15:30.742 becomes 10:15:30.
            birthData.Models.clsBirthdataMM bdmm = new birthData.Models.clsBirthdataMM()
            {
                MName = EntMName.Text,
                MDate = btnDateMale.Text,
                MMonth = btnMonthMale.Text,
                MYear = btnyearMale.Text,
                MHour = Mtime.Time.Hours.ToString(),
                MMinutes = Mtime.Time.Minutes.ToString(),
                MSeconds = Mtime.Time.Seconds.ToString(),
                MTimeZone = entTimezoneMale.Text,
                MLattitude = entLattMale.Text,
                MLongitude = entLongMale.Text,
                MPlace = EntMPlace.Text,

                FName = EntFName.Text,
                FDate = btnDateFemale.Text,
                FMonth = btnMonthFemale.Text,
                FYear = btnyearFemale.Text,
                FHour = Ftime.Time.Hours.ToString(),
                FMinutes = Ftime.Time.Minutes.ToString(),
                FSeconds = Ftime.Time.Seconds.ToString(),
                FTimeZone = entTimezoneFemale.Text,
                FLattitude = entLattFemale.Text,
                FLongitude = entLongFemale.Text,
                FPlace = EntFPlace.Text,
                MyAPIKey = clsApi.MyAPIKey,
                transitTime = new DateTime(trANSITtIME.Year, trANSITtIME.Month, trANSITtIME.Day, trANSITtIME.Hour, trANSITtIME.Minute, trANSITtIME.Second)
            };
            return bdmm;
        }

        void loadButtonValues()
        {
            // Read once so the year, month and day on all six buttons agree.
            DateTime dt = DateTime.Now;
            btnyearFemale.Text = dt.Year.ToString();
            btnyearMale.Text = dt.Year.ToString();

            btnMonthFemale.Text = dt.Month.ToString();
            btnDateFemale.Text = dt.Day.ToString();

            btnMonthMale.Text = dt.Month.ToString();
            btnDateMale.Text = dt.Day.ToString();
        }

        /// <summary>
        /// Copies the strings unchanged into a bdshort. latt and longi go to Lattitude and
        /// Longitude. The key comes from clsSetting, not from clsApi as in getbdMM.
        /// </summary>
        birthData.Models.bdshort setbdShortVal(string name, string date, string month, string year, string hour, string minutes, string seconds,string timezone, string latt, string longi,string place)
        {
            birthData.Models.bdshort bio = new birthData.Models.bdshort()
            {
                Name = name,
                Date = date,
                Month = month,
                Year = year,
                Hour = hour,
                Minutes = minutes,
                Seconds = seconds,
                TimeZone=timezone,
                Place = place,
                Lattitude = latt,
                Longitude = longi,
                MyAPIKey = clsSetting.MyAPIKey

            };
            return bio;
        }

        private void imgHome_Tapped(object sender, EventArgs e)
        {
                // Replaces the whole main page with a new navigation stack rooted at the home
                // page, so this page's stack is discarded.
                HomePage hm = new HomePage();
                Xamarin.Forms.Application.Current.MainPage = new NavigationPage(hm);
        }

        private void btnSearchPlaceFemale_Clicked(object sender, EventArgs e)
        {
            // Gender 1 marks a search for the second person and 0 a search for the first. This
            // page reads the outcome from the "spFemale" and "spMale" keys in
            // ContentPage_Appearing.
            searchplace search = new searchplace();
            search.Gender = 1;
            Navigation.PushAsync(search);
        }

        private void btnSearchPlaceMale_Clicked(object sender, EventArgs e)
        {
            searchplace search = new searchplace();
            search.Gender = 0;
            Navigation.PushAsync(search);
        }

        private void ContentPage_Appearing(object sender, EventArgs e)
        {
            birthData.Models.placeList sp = new birthData.Models.placeList();
            // The "spMale" and "spFemale" keys are removed once applied, so a later appearance keeps
            // the coordinates of a record opened since.
            if (Xamarin.Forms.Application.Current.Properties.ContainsKey("spMale"))
            {
                // The property holds a placeList object, not JSON, so it is cast directly. The
                // sign is appended to the number. For example, latitude 28.61 with latsign N gives
                // "28.61N". The place text is written as "name, country".
                sp = (birthData.Models.placeList)Application.Current.Properties["spMale"];
                entLattMale.Text = sp.latitude + sp.latsign;
                entLongMale.Text = sp.longitude + sp.longsign;
                entTimezoneMale.Text = sp.Timezone;
                EntMPlace.Text = sp.placename + ", " + sp.country;
                Application.Current.Properties.Remove("spMale");
            }
            if (Xamarin.Forms.Application.Current.Properties.ContainsKey("spFemale"))
            {
                // Same handling as for the first person, but it fills the second person's entries.
                sp = (birthData.Models.placeList)Application.Current.Properties["spFemale"];

                entLattFemale.Text = sp.latitude + sp.latsign;
                entLongFemale.Text = sp.longitude + sp.longsign;
                entTimezoneFemale.Text = sp.Timezone;
                EntFPlace.Text = sp.placename + ", " + sp.country;
                Application.Current.Properties.Remove("spFemale");
            }
        }

        private void btnDate_ClickedMale(object sender, EventArgs e)
        {
            // Opening the day view does not validate. Only the month and year buttons check the
            // current date.
            dateviewMale.IsVisible = true;
        }

        private void btnMonth_ClickedMale(object sender, EventArgs e)
        {
            MonthviewMale.IsVisible = true;
            // If the current day, month and year do not form a real date, the check shows an alert
            // and switches back to the day view.
            validatedateMale();
        }

        private void btnyear_ClickedMale(object sender, EventArgs e)
        {
            yearviewMale.IsVisible = true;
            validatedateMale();
        }

        private void dateview_btnNextChangeMale(object sender, EventArgs e)
        {

            // Next in the day view leads to the month view, the second step of the sequence.
            dateviewMale.IsVisible = false;
            MonthviewMale.IsVisible = true;
        }

        async void Monthview_btnMonthChangeMale(object sender, EventArgs e)
        {
            // The month value is taken from the button's ClassId, not from its caption.
            Button button = (Button)sender;
            btnMonthMale.Text = button.ClassId;

            // The month view stays visible for half a second after the tap, then the year view
            // opens.
            await Task.Delay(500);
            MonthviewMale.IsVisible = false;
            yearviewMale.IsVisible = true;
        }
        async Task<bool> validatedateMale()
        {
            try
            {
                // Only constructed to test the date. DateTime throws for impossible dates such as
                // day 31 with month 4. Convert throws on non-numeric text, and null becomes 0,
                // which is also out of range. The catch treats every one of these failures as an
                // invalid date.
                DateTime validate = new DateTime(Convert.ToInt32(btnyearMale.Text), Convert.ToInt32(btnMonthMale.Text), Convert.ToInt32(btnDateMale.Text));
                return true;
            }
            catch (Exception ex)
            {
                // After the alert is dismissed, the year and month views are hidden and the day
                // view is shown, so the user starts again from the day.
                await DisplayAlert("Kundli Chakra 2020 Lite", "Invalid Date", "Ok");
                yearviewMale.IsVisible = false;
                MonthviewMale.IsVisible = false;
                dateviewMale.IsVisible = true;
                return false;
            }

        }
        async Task<bool> validatedateFeMale()
        {
            try
            {
                // Same test for the second person. Any parse or range failure leads to the catch.
                DateTime validate = new DateTime(Convert.ToInt32(btnyearFemale.Text), Convert.ToInt32(btnMonthFemale.Text), Convert.ToInt32(btnDateFemale.Text));
                return true;
            }
            catch (Exception ex)
            {
                // Resets the second person's picker views to the day view after the alert.
                await DisplayAlert("Kundli Chakra 2020 Lite", "Invalid Date", "Ok");
                yearviewFemale.IsVisible = false;
                MonthviewFemale.IsVisible = false;
                dateviewFemale.IsVisible = true;
                return false;
            }
        }
        async void dateview_btnDateChangeMale(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            // Unlike the month, the day is taken from the button's Text.
            btnDateMale.Text = button.Text;

            await Task.Delay(500);
            dateviewMale.IsVisible = false;
            MonthviewMale.IsVisible = true;
        }

        private void Monthview_btnPreviousChangeMale(object sender, EventArgs e)
        {

            MonthviewMale.IsVisible = false;
            dateviewMale.IsVisible = true;
        }

        private void Monthview_btnNextChangeMale(object sender, EventArgs e)
        {
            MonthviewMale.IsVisible = false;
            yearviewMale.IsVisible = true;
        }

        private void yearview_btnNextChangeMale(object sender, EventArgs e)
        {
        }

        private void yearview_btnYearChangeMale(object sender, EventArgs e)
        {
            // Picking a year closes the year view, which ends the day, month, year sequence.
            Button button = (Button)sender;
            btnyearMale.Text = button.Text;

            yearviewMale.IsVisible = false;
        }

        private void yearview_btnPreviousChangeMale(object sender, EventArgs e)
        {
            // Previous steps back from the year view to the month view.
            yearviewMale.IsVisible = false;
            MonthviewMale.IsVisible = true;
        }


        /////////////////////////// Female Dates //////////////////////////////////////////////////
        private void btnDate_ClickedFemale(object sender, EventArgs e)
        {
            dateviewFemale.IsVisible = true;
        }

        private void btnMonth_ClickedFemale(object sender, EventArgs e)
        {
            MonthviewFemale.IsVisible = true;
            validatedateFeMale();
        }

        private void btnyear_ClickedFemale(object sender, EventArgs e)
        {
            yearviewFemale.IsVisible = true;
            validatedateFeMale();
        }

        private void dateview_btnNextChangeFemale(object sender, EventArgs e)
        {

            dateviewFemale.IsVisible = false;
            MonthviewFemale.IsVisible = true;
        }

        async void Monthview_btnMonthChangeFemale(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            // The ClassId is used as the value here too, the same as for the first person.
            btnMonthFemale.Text = button.ClassId;

            await Task.Delay(500);
            MonthviewFemale.IsVisible = false;
            yearviewFemale.IsVisible = true;
        }

        async void dateview_btnDateChangeFemale(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            // Same as for the first person: the day is set from the caption, then after half a
            // second the month view opens.
            btnDateFemale.Text = button.Text;

            await Task.Delay(500);
            dateviewFemale.IsVisible = false;
            MonthviewFemale.IsVisible = true;
        }

        private void Monthview_btnPreviousChangeFemale(object sender, EventArgs e)
        {

            MonthviewFemale.IsVisible = false;
            dateviewFemale.IsVisible = true;
        }

        private void Monthview_btnNextChangeFemale(object sender, EventArgs e)
        {
            MonthviewFemale.IsVisible = false;
            yearviewFemale.IsVisible = true;
        }

        private void yearview_btnNextChangeFemale(object sender, EventArgs e)
        {
        }

        private void yearview_btnYearChangeFemale(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            // Closes the year view, completing the second person's date.
            btnyearFemale.Text = button.Text;

            yearviewFemale.IsVisible = false;
        }

        private void yearview_btnPreviousChangeFemale(object sender, EventArgs e)
        {
            yearviewFemale.IsVisible = false;
            MonthviewFemale.IsVisible = true;
        }


        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Clears the first person's name and coordinates, checks the male button, and resets the
        /// date and time to now. The place entry keeps its text.
        /// </summary>
        private void tapNew_Tapped(object sender, EventArgs e)
        {
            //male
            DateTime dt = DateTime.Now;
            EntMName.Text = "";
            rbtnMale1.IsChecked = true;
            btnyearMale.Text = dt.Year.ToString();
            btnMonthMale.Text = dt.Month.ToString();
            btnDateMale.Text = dt.Day.ToString();
            // All parts come from the same dt, so the time matches the date just set.
            Mtime.Time = new TimeSpan(dt.Hour,dt.Minute,dt.Second);
            entTimezoneMale.Text = "";
            entLattMale.Text = "";
            entLongMale.Text = "";
        }

        private void tapOpen1_Tapped(object sender, EventArgs e)
        {
            // Opens the record picker for the first person.
            open("Male");
        }

        private void tapSave1_Tapped(object sender, EventArgs e)
        {
            save("Male");
        }

        private void tapNew2_Tapped(object sender, EventArgs e)
        {
            DateTime dt = DateTime.Now;
            EntFName.Text = "";
            // Resets the second person's fields the same way as tapNew_Tapped does for the first
            // person.
            rbtnMale2.IsChecked = true;
            btnyearFemale.Text = dt.Year.ToString();
            btnMonthFemale.Text = dt.Month.ToString();
            btnDateFemale.Text = dt.Day.ToString();
            Ftime.Time = new TimeSpan(dt.Hour, dt.Minute, dt.Second);
            entTimezoneFemale.Text = "";
            entLattFemale.Text = "";
            entLongFemale.Text = "";
        }

        private void tapOpen2_Tapped(object sender, EventArgs e)
        {
            open("Female");
        }

        private void tapSave2_Tapped(object sender, EventArgs e)
        {
            save("Female");
        }

        /// <summary>
        /// With no "LoginCredential" preference, the login page is pushed instead. If the
        /// permission check fails, nothing happens.
        /// </summary>
        private async void open(string person="")
        {
            if (Preferences.ContainsKey("LoginCredential"))
            {
                if (await clsGen.checkPermission() == true)
                {
                    // The person string is passed on, so the picker knows which side the chosen
                    // record is for.
                    openBirthdata openbdata = new openBirthdata(person);
                    await Navigation.PushAsync(openbdata);
                }
                else
                    return;
            }
            else
            {
                // The push is not awaited, so the method returns right away.
                Navigation.PushAsync(new loginuser(true));
                return;
            }
        }

        /// <summary>
        /// Requires a stored login and permission. It then collects a folder, file name and
        /// category from the popup, writes the chosen person's record, and reports the result in an
        /// alert.
        /// </summary>
        private async void save(string person)
        {
            if (Preferences.ContainsKey("LoginCredential"))
            {
                if (await clsGen.checkPermission() == true)
                {
                    DateTime dt = DateTime.Now;
                    string birthdatafolder= clsAPIbirthdatamethods.userdataFolder;
                    // The person's name is handed to the popup along with the request.
                    string uName = person.Contains("Male")?EntMName.Text:EntFName.Text;


                    PopupSaveFolder popup = new PopupSaveFolder(uName);
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popup);
                    // The folder name becomes available when the popup closes. Filename, save and
                    // selecteditem are read only after that point.
                    var foldername = await popup.PopupClosedTask;
                    var filename = popup.Filename;

                    // If the popup was not confirmed, the method ends without writing or showing
                    // any alert.
                    if (popup.save)
                    {
                       
                        // Missing folders are created, so the first save into a new category
                        // folder works.
                        var destinationFolder = Path.Combine(birthdatafolder, foldername);
                        if(!Directory.Exists(destinationFolder))
                            Directory.CreateDirectory(destinationFolder);

                        // The stored name adds ".txt", but fileName in the record keeps the bare
                        // name.
                        var backingFile = Path.Combine(destinationFolder, filename + ".txt");

                        if (!File.Exists(backingFile))
                        {
                            // The new file is created and closed at once, so no open handle is
                            // held when SaveData writes to it.
                            File.Create(backingFile).Close();
                        }
                        else
                        {
                            // If the user answers "No", the method returns and the existing file
                            // is left untouched.
                            var ans = await DisplayAlert(clsGen.appname, "File Already Exists.\nDo You Want to Replace?", "Replace", "No");
                            if (!ans)
                                return;
                        }

                        birthData.Models.birthdata bdata = new birthData.Models.birthdata();
                       
                        if (person.Contains("Male"))
                        {
                            setBDValuesFirstPerson(bdata);
                        }
                        else
                        {
                            setBDValuesSecondPerson(bdata);
                        }

                        bdata.fileName = filename;
                        bdata.Token = clsGen.Token;
                        // Each save gets a new id, even when it replaces an existing file.
                        bdata.birthdataId = CreateRandomId();
                        // The category is the Key of the item selected in the popup.
                        bdata.catid = popup.selecteditem.Key;
                        string json = JsonConvert.SerializeObject(bdata);

                        // SaveData reports success or failure rather than throwing, so one of the
                        // two alerts always follows.
                        if (await SaveData(json, backingFile, birthdatafolder))
                            await DisplayAlert("Saved", "Birthdata Saved", "Ok");
                        else
                            await DisplayAlert(clsGen.appname, "Unable to Save Birthdata", "Ok");
                    }
                }
                else
                    return;
            }
            else
            {
                Navigation.PushAsync(new loginuser(true));
                return;
            }
        }

        public async Task<bool> SaveData(string Data, string filename, string folder)
        {
            // Any exception from the write ends here; the result tells whether the record was
            // written.
            try
            {
                // If filename is already a rooted path, Path.Combine returns it unchanged and
                // ignores the folder.
                var destinationFolder = Path.Combine(folder, filename);
                // File.CreateText overwrites any existing content. The JSON is written followed by
                // a newline.
                using (StreamWriter writer = File.CreateText(destinationFolder))
                {
                    await writer.WriteLineAsync(Data);
                }
                return true;
            }
            catch (Exception ex)
            { return false; }
        }

        private string CreateRandomId()
        {
            // A new Random is created on each call. Next excludes its upper bound, so the number
            // runs from 0 to 9999998 with no padding. For example, 42 gives "Bd42".
            Random ran = new Random();
            return "Bd" + ran.Next(0, 9999999).ToString();
        }
        void setBDValuesFirstPerson(birthData.Models.birthdata bd)
        {
            bd.Name = EntMName.Text;
            bd.Date = btnDateMale.Text;
            bd.Month = btnMonthMale.Text;
            bd.Year = btnyearMale.Text;
            bd.Hour = Mtime.Time.Hours.ToString();
            bd.Minutes = Mtime.Time.Minutes.ToString();
            bd.Seconds = Mtime.Time.Seconds.ToString();
            // The gender is read from the male button: checked gives "Male", and anything else
            // gives "Female".
            bd.gender = rbtnMale1.IsChecked ? "Male" : "Female";
            bd.TimeZone = entTimezoneMale.Text;
            bd.Lattitude = entLattMale.Text;
            bd.Longitude = entLongMale.Text;
            // The ayanamsha setting is read at the moment of saving and stored with the record.
            bd.ayanmasa = clsAppSettings.Ayanamsha;
        }

        void setBDValuesSecondPerson(birthData.Models.birthdata bd)
        {
            bd.Name = EntFName.Text;
            bd.Date = btnDateFemale.Text;
            bd.Month = btnMonthFemale.Text;
            bd.Year = btnyearFemale.Text;
            bd.Hour = Ftime.Time.Hours.ToString();
            bd.Minutes = Ftime.Time.Minutes.ToString();
            bd.Seconds = Ftime.Time.Seconds.ToString();
            // Same rule for the second person: the male button decides, and unchecked means
            // "Female".
            bd.gender = rbtnMale2.IsChecked ? "Male" : "Female";
            bd.TimeZone = entTimezoneFemale.Text;
            bd.Lattitude = entLattFemale.Text;
            bd.Longitude = entLongFemale.Text;
            bd.ayanmasa = clsAppSettings.Ayanamsha;
        }

       
    }
}
