/*
 * Collects a person's birth details (name, date and time, gender, coordinates, zone and war/summer
 * time correction) and turns them into a chart request. On its first appearance the page fills the
 * pickers and loads the settings, the default place and the transit values. On every appearance it
 * refills the form from Application.Current.Properties, preferring "SelectedBirthData" over "bd",
 * then applies any place or transit place stored there. The shared field bd is the working record:
 * setBdValues copies the form into it and stores its JSON under "bd", and showKundli_Tapped
 * compares it with a prior copy to decide whether to ask the server for a war-time correction
 * before fetching basic values and opening horoscopePage. Date and time are entered through a
 * chain of picker views, each leading to the next and ending in a date check.
 */
namespace birthData.Pages
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;
    using birthData.Models;
    using Xamarin.Essentials;
    using birthData.Render;
    using Newtonsoft.Json;
    using System.Collections.ObjectModel;
    using birthData.Gen_Classes;
    using Newtonsoft.Json.Linq;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class bdnew : ContentPage
    {
        /// <summary>
        /// Working record shared by every handler; loading a stored, selected or recent record
        /// replaces the whole object, not its fields.
        /// </summary>
        public birthdata bd = new birthdata();
        /// <summary>
        /// Starts as "Male" and is overwritten from the radio buttons each time setBdValues runs.
        /// </summary>
        string Gender="Male";
        private clsLanguage lang = new clsLanguage();
        /// <summary>
        /// Names of the recent records, bound as the ItemsSource of lstviewRecent.
        /// </summary>
        List<string> lststr;
        /// <summary>
        /// Set only during the first appearance, so save_cloud and openSelectedBd need the page to
        /// have appeared at least once.
        /// </summary>
        string birthdatafolder;
        /// <summary>
        /// Set after the one-time setup so that returning to this page does not add the picker
        /// items a second time or reset the defaults.
        /// </summary>
        bool appear;
        public bdnew()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Contains no await, so it runs synchronously and returns an already completed task.
        /// </summary>
        async Task startindicator()
        {
            activity.IsRunning = true;
            activity.IsEnabled = true;
            activity.IsVisible = true;
        }
        private void stopindicator()
        {
            activity.IsEnabled = false;
            activity.IsVisible = false;
            activity.IsRunning = false;
        }

        /// <summary>
        /// Replaces the text of each Label in the list with clsLanguage.getLanguageString of that
        /// text; other element types are skipped, and only the list itself is visited, not the
        /// children of its elements.
        /// </summary>
        void getLanguageConvert(List<Element> elements)
        {
            elements.Where(x => x is Label).ToList()
                .Cast<Label>().ForEach(y =>
                {
                    y.Text = clsLanguage.getLanguageString(y.Text);
                });

        }

        private async void ContentPage_Appearing(object sender, EventArgs e)
        {
            await startindicator();
            try
            {
                // The awaited task completes once the action is queued on the main thread, so the
                // finally block does not wait for the form updates, and exceptions thrown inside
                // the queued action are outside this try.
                await Task.Run(() => {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The order matters: setTransitData and setplaceDefaultValues write
                        // defaults into bd before any stored record replaces it below.
                        if (!appear)
                        {
                            // The end bound is exclusive, so the hour picker gets "0" to "23" and
                            // the minute picker gets "0" to "59".
                            addItemsToPIcker(0,24,pkrWtHours);
                            addItemsToPIcker(0, 60, pkrWtMin);
                            pkrWarSign.SelectedIndex = 0;
                            LoadAllSettings();
                            birthdatafolder = birthData.Gen_Classes.clsAPIbirthdatamethods.userdataFolder;
                            setTransitData();
                            SetDefaultPlace();
                            setplaceDefaultValues();
                            appear = true;
                        }

                        // Both keys hold a birthdata serialized as a JSON string, and
                        // "SelectedBirthData" wins when both are present.
                        if (Application.Current.Properties.ContainsKey("SelectedBirthData"))
                        {
                            string serializedJson = Application.Current.Properties["SelectedBirthData"].ToString();
                            bd = JsonConvert.DeserializeObject<birthdata>(serializedJson);
                            setEntryValues(bd);
                        }
                        else if (Application.Current.Properties.ContainsKey("bd"))
                        {
                            // The current record: the one entered last, or only the family
                            // details personaldet stored, which keep the defaults above.
                            bd = JsonConvert.DeserializeObject<birthdata>(Application.Current.Properties["bd"].ToString());
                            // setEntryValues needs the latitude in "deg.minSign" form, so a record
                            // without a latitude gets the default place instead of being split.
                            if (string.IsNullOrEmpty(bd.Lattitude))
                            {
                                setTransitData();
                                setplaceDefaultValues();
                                entName.Text = "Arun Verma";
                            }
                            else
                                setEntryValues(bd);
                        }
                        else
                        {
                            entName.Text = "Arun Verma";
                        }
                        if (Application.Current.Properties.ContainsKey("selectedPlace"))
                        {
                            // Unlike the JSON entries above, this entry is cast directly to
                            // placeList. Each value is joined with its sign, e.g. "28.40" + "N"
                            // gives "28.40N", which is the form setLattLongValue expects.
                            placeList pl = (placeList)Application.Current.Properties["selectedPlace"];
                            setLattLongValue(pl.latitude + pl.latsign, pl.longitude + pl.longsign, pl.zone + pl.zonesign);
                            bd.Place = pl.placename;
                            bd.Country = pl.country;
                            bd.TimeZone = pl.Timezone;
                            btnSearchPlace.Text = pl.placename + "," + pl.cityname + "," + pl.country;
                        }
                        // Only the transit place fields change here; the transit date and time set
                        // earlier stay as they are.
                        if (Application.Current.Properties.ContainsKey("CurrentTransitPlace"))
                        {
                            placeList pl = (placeList)Application.Current.Properties["CurrentTransitPlace"];
                            bd.TransitLattitude = pl.latitude + pl.latsign;
                            bd.TransitLongitude = pl.longitude + pl.longsign;
                            bd.TransitPlace = pl.placename;
                            bd.TransitTimeZone = pl.Timezone;
                        }
                        // Recent entries are the records openBirthdata keeps; the list shows their names.
                        if (Preferences.ContainsKey("Recentopen"))
                        {
                            lststr = new List<string>();
                            // Only the names are kept for display. lstviewRecent_ItemSelected
                            // looks the record up again by name, so with duplicate names the first
                            // record wins.
                            lststr = JsonConvert.DeserializeObject<List<birthdata>>(Preferences.Get("Recentopen", "")).Select(x => x.Name).ToList();
                            lstviewRecent.ItemsSource = null;
                            lstviewRecent.ItemsSource = lststr;
                        }
                    });
                });
               
               
            }
            catch(Exception )
            {
                
            }
            finally
            {
                stopindicator();
            }
            

        }

        /// <summary>
        /// Splits each value at its dot and treats the last character as the sign: "28.40N" gives
        /// latt[0] = "28" and latt[1] = "40N", so the minutes are "40" and the sign is "N". Each
        /// value needs one dot and a one-letter sign. A null or empty Zone leaves the zone fields
        /// untouched.
        /// </summary>
        private void setLattLongValue(string latitude, string longitude,string Zone)
        {
            string[] latt = latitude.Split('.');
            string[] longt = longitude.Split('.');
            string[] zone;
            if(!string.IsNullOrEmpty(Zone))
            {
                zone = Zone.Split('.');
                entZone1.Text = zone[0];
                // Example: "82.30E" gives "30" for entZone2 and "E" for the zone sign picker.
                entZone2.Text = zone[1].Substring(0, zone[1].Length - 1);
                pkrzonesign.SelectedItem = zone[1].Substring(zone[1].Length - 1, 1);
            }
            
            entLatt1.Text = latt[0];
            entLongt1.Text = longt[0];
            pkrLattSign.SelectedItem= latt[1].Substring(latt[1].Length - 1, 1);
            pkrLongSign.SelectedItem= longt[1].Substring(longt[1].Length - 1, 1);
            entLong2.Text = longt[1].Substring(0, longt[1].Length - 1);
            entLatt2.Text = latt[1].Substring(0, latt[1].Length - 1);
        }
        /// <summary>
        /// Adds start to end - 1 and selects the first item; the appear flag keeps this from
        /// running twice on the same picker.
        /// </summary>
        private void addItemsToPIcker(int start,int end,Picker pick)
        {
            for (int i = start; i < end; i++)
            {
                pick.Items.Add(i.ToString());
            }
            pick.SelectedIndex = 0;
        }
        /// <summary>
        /// Sets only bd fields, with no UI changes: the transit time comes from the device's local
        /// clock and the transit place is fixed at 28.40N, 77.13E with time zone "5.30".
        /// </summary>
        private void setTransitData()
        {
            DateTime localTime=DateTime.Now;
            bd.TransitDate = localTime.Day.ToString();
            bd.TransitMonth = localTime.Month.ToString();
            bd.TransitYear = localTime.Year.ToString();
            bd.TransitHour = localTime.Hour.ToString();
            bd.TransitMinutes = localTime.Minute.ToString();
            bd.TransitSeconds =localTime.Second.ToString();
            bd.TransitLattitude = "28.40N";
            bd.TransitLongitude = "77.13E";
            bd.TransitTimeZone = "5.30";
        }
        /// <summary>
        /// Fills the place fields with the same values as the placeList in SetDefaultPlace. bd.Zone
        /// is not set here; setBdValues builds it from these entries.
        /// </summary>
        private void setplaceDefaultValues()
        {
            entLatt1.Text = "28";
            entLongt1.Text = "77";
            entLatt2.Text = "40";
            entLong2.Text="13";
            entZone1.Text="82";
            entZone2.Text="30";
            pkrLattSign.SelectedItem = "N";
            pkrLongSign.SelectedItem = "E";
            pkrzonesign.SelectedItem="E";
            bd.Place = "Delhi";
            bd.Country = "India";
            bd.TimeZone = "5.30";
        }
        private void loadPlaces(string country)
        {

           // Posts the country as a form-style string and caches the raw reply under Preferences
           // "PlaceList" without parsing it.
           var placeList= clsApi.PostApi("atlas/getall", "country=" + country);
            Preferences.Set("PlaceList", placeList);
        }
        private void loadFilledValues()
        {
            // Reads "bd" by casting it to birthdata, then sets only the name and the two sign
            // pickers from the trailing letters of the coordinates.
            bd = (birthdata)Application.Current.Properties["bd"];
            entName.Text = bd.Name;
            string lat1 = bd.Lattitude;
            string[] res = latLongt(lat1);
            pkrLattSign.SelectedItem = res[1];
            string lat2 = bd.Longitude;
            string[] res2 = latLongt(lat2);
            pkrLongSign.SelectedItem = res2[1];
        }
        /// <summary>
        /// Splits off the last character: "77.13E" gives ["77.13", "E"]. If that character is not
        /// N, S, E or W, both entries stay null, and an empty input makes Substring throw.
        /// </summary>
        private string[] latLongt(string res)
        {
            string[] result = new string[2];
            int count = res.Length;
            string s = res.Substring(count - 1, 1);
            string s1 = res.Substring(0,count-1);
            if (s == "E" || s == "W" || s == "N" || s == "S")
            {
                result[0] = s1;
                result[1] = s;

            }
            return result;
        }
        private void loadPkrValues()
        {
            // Sets the six date and time buttons to the device's current local time.
            DateTime localTime = DateTime.Now;
            btnDate.Text = localTime.Day.ToString();
            btnMonth.Text = localTime.Month.ToString();
            btnyear.Text = localTime.Year.ToString();
            btnHour.Text = localTime.Hour.ToString();
            btnMinutes.Text = localTime.Minute.ToString();
            btnSeconds.Text = localTime.Second.ToString();
        }
        /// <summary>
        /// Unlike addItemsToPIcker, the end bound is inclusive: (1, 31) adds 31 items.
        /// </summary>
        private void pickerloop(Picker pkr, int start, int ending,string selecteditem)
        {
            for (int i = start; i <= ending; i++)
            {
                pkr.Items.Add(i.ToString());

            }
            pkr.SelectedItem = selecteditem;
        }
        /// <summary>
        /// Copies the form into bd and joins each coordinate back into "deg.minSign" form, e.g.
        /// "28" + "." + "40" + "N" gives "28.40N". Finally it stores bd as JSON under "bd", which
        /// ContentPage_Appearing reads back on the next appearance.
        /// </summary>
        private void setBdValues()
        { DateTime currenttime = DateTime.Now;
            bd.Name = entName.Text;
            bd.Date = btnDate.Text;
            bd.Month = btnMonth.Text;
            bd.Year = btnyear.Text;
            bd.Hour = btnHour.Text;
            bd.Minutes = btnMinutes.Text;
            bd.Seconds = btnSeconds.Text;
            Gender = rbtnMale.IsChecked ? "Male" : "Female";
            bd.gender = Gender;
            bd.Lattitude = entLatt1.Text + "." + entLatt2.Text + pkrLattSign.SelectedItem;
            bd.Longitude = entLongt1.Text + "." + entLong2.Text + pkrLongSign.SelectedItem;
            bd.Zone = entZone1.Text + "." + entZone2.Text + pkrzonesign.SelectedItem;
            // SelectedItem.ToString() needs a selected item, which the first-appearance setup
            // provides by selecting index 0.
            bd.WarTimeHour = pkrWtHours.SelectedItem.ToString();
            bd.WarTimeMin = pkrWtMin.SelectedItem.ToString();
            bd.WartimeSign = pkrWarSign.SelectedItem.ToString();
            bd.ayanmasa = clsAppSettings.Ayanamsha;
            // The transit time is refreshed to now on every call.
            bd.TransitDate = currenttime.Day.ToString();
            bd.TransitMonth = currenttime.Month.ToString();
            bd.TransitYear = currenttime.Year.ToString();
            bd.TransitHour =currenttime.Hour.ToString();
            bd.TransitMinutes = currenttime.Minute.ToString();
            bd.TransitSeconds = currenttime.Second.ToString();
            // The default transit place applies only when none is set, so a transit place read
            // from "CurrentTransitPlace" is kept.
            if (string.IsNullOrWhiteSpace(bd.TransitLongitude))
            {
                bd.TransitLattitude = "28.40N";
                bd.TransitLongitude = "77.13E";
                bd.TransitTimeZone = "5.30";
            }
            Application.Current.Properties["bd"] = JsonConvert.SerializeObject(bd);
        }

        private void setEntryValues(birthdata bd)
        {
            var culture = new System.Globalization.CultureInfo("en-US");
            entName.Text = bd.Name;
            btnyear.Text = bd.Year;
            btnMonth.Text = bd.Month;
            btnDate.Text = bd.Date;
            btnHour.Text = bd.Hour;
            btnMinutes.Text = bd.Minutes;
            btnSeconds.Text = bd.Seconds;
            // Any other value, null included, checks the female button.
            if(bd.gender=="Male")
            {
                rbtnMale.IsChecked = true;
            }
            else
            {
                rbtnFemale.IsChecked = true;
            }
            setLattLongValue(bd.Lattitude, bd.Longitude,bd.Zone);  
            // These strings select an item only if they match one in the picker: "0" to "23" for
            // hours and "0" to "59" for minutes.
            pkrWarSign.SelectedItem = bd.WartimeSign;
            pkrWtHours.SelectedItem = bd.WarTimeHour;
            pkrWtMin.SelectedItem = bd.WarTimeMin;
        }

        /// <summary>
        /// Returns the raw text of the file under AppDataDirectory, or "" when the file does not
        /// exist. The text must be valid birthdata JSON, or the deserialization throws.
        /// </summary>
        public static async Task<string> GetTextAsync(string fileName)
        {
            var text = "";
            var filePath = Path.Combine(FileSystem.AppDataDirectory, fileName);

            if (filePath != null && File.Exists(filePath))
            {
                using (var reader = new StreamReader(filePath))
                {
                    text = await reader.ReadToEndAsync();
                    var data = JsonConvert.DeserializeObject<birthdata>(text);
                    birthdata bd = data;
                }
            }
            return text;
        }

        /// <summary>
        /// An async void method, so callers cannot await the write. File.CreateText overwrites any
        /// existing file of that name.
        /// </summary>
        public static async void SaveTextAsync(string content, string fileName)
        {
            var filePath = Path.Combine(FileSystem.AppDataDirectory, fileName);
            using (var writer = File.CreateText(filePath))
            {
                await writer.WriteAsync(content);
                
            }
        }

        private async void save_cloud()
        {
            var files = Directory.GetFiles(birthdatafolder).ToList();

            List<birthData.Models.birthdata> bd = birthData.Gen_Classes.clsGen.getExistingbdList();
            // Sends the local record list to "bd/savelstbd" and parses the reply as a list of
            // records.
            List<birthData.Models.birthdata> lstbd = JsonConvert.DeserializeObject<List<birthData.Models.birthdata>>(clsApi.serializeData_bd("bd/savelstbd", bd));

            // Except compares records using birthdata's own equality.
            var res = bd.Except(lstbd).Concat(lstbd.Except(bd)).ToList();
        }
        private async void btnPlace_Clicked(object sender, EventArgs e)
        {
            
        }

        private void lstviewPlaceSuggest_ItemTapped(object sender, ItemTappedEventArgs e)
        {

        }

        private void tappersonaldetails(object sender, EventArgs e)
        {
            
        }

        private void tapsettinsgs(object sender, EventArgs e)
        {
           
        }

        private void entityPlace_TextChanged(object sender, TextChangedEventArgs e)
        {
           
        }

        private void pickCountry_SelectedIndexChanged(object sender, EventArgs e)
        {
           
        }

        private void entryPLace_Unfocused(object sender, FocusEventArgs e)
        {
            
        }

        private void SetDefaultPlace()
        {
            // Runs only when no default place is stored, so an existing preference is kept. It
            // stores the placeList as JSON and caches the place list for India.
            if (!Preferences.ContainsKey("DefaultPlace"))
            {
                placeList plcs = new placeList() {
                    placename = "Delhi" ,
                    cityname = "Delhi" ,
                    country="India",
                    latitude = "28.40" ,
                    longitude = "77.13" ,
                    latsign = "N" ,
                    longsign = "E" ,
                    statename = "Delhi" ,
                    Timezone = "5.30" ,
                    zone = "82.30" ,
                    zonesign = "E"  
                };
                Preferences.Set("DefaultPlace",JsonConvert.SerializeObject(plcs));
                loadPlaces("India");
            }  
        }
        private async void showKundli_Tapped(object sender, EventArgs e)
        {
            // The 50 ms delay yields to the UI so the loading page can draw before the synchronous
            // API calls below.
            DependencyService.Get<Interfaces.ILoadingPageService>().ShowLoadingPage();
            await Task.Delay(50);
            // The copy is taken before setBdValues overwrites bd from the form, so it holds the
            // previous values for the comparison below.
            birthdata tempbd = bd.ShallowCopy();
            setBdValues();
            DateTime tempbdate; 
            // A record with no year (a new record) compares as DateTime.MinValue, so any entered
            // date counts as a change.
            if (tempbd.Year!=null)
               tempbdate= new DateTime(Convert.ToInt32(tempbd.Year), Convert.ToInt32(tempbd.Month), Convert.ToInt32(tempbd.Date), Convert.ToInt32(tempbd.Hour), Convert.ToInt32(tempbd.Minutes), Convert.ToInt32(tempbd.Seconds));
            else
                tempbdate = DateTime.MinValue;

            // Convert.ToInt32 and the DateTime constructor throw on non-numeric text or impossible
            // dates; closePickers reopens the day picker for impossible dates.
            DateTime curentbdate = new DateTime(Convert.ToInt32(bd.Year), Convert.ToInt32(bd.Month), Convert.ToInt32(bd.Date), Convert.ToInt32(bd.Hour), Convert.ToInt32(bd.Minutes), Convert.ToInt32(bd.Seconds));
            if (tempbd.Lattitude!= bd.Lattitude|| tempbd.Longitude != bd.Longitude|| tempbd.TimeZone != bd.TimeZone|| tempbd.Zone != bd.Zone || tempbdate!= curentbdate)
            {
                // The server is asked only when the place, zone or date changed and both war-time
                // pickers are still at "0", so a correction entered by hand is not replaced.
                if (pkrWtHours.SelectedIndex==0 && pkrWtMin.SelectedIndex==0)
                {
                    await chkWartime();
                }
            }
            // Runs after any war-time correction, so the values are fetched for the corrected
            // record.
            getStartupVals(bd);
         
            // Not awaited, so the indicator and the loading page are hidden while the push is
            // still in progress.
            Navigation.PushAsync(new horoscopePage());
            stopindicator();
            DependencyService.Get<Interfaces.ILoadingPageService>().HideLoadingPage();
        }

        private void getStartupVals(birthdata bd)
        {
            // Posts the whole record as JSON and expects a flat string-to-string dictionary in
            // reply, which setBasicValues applies together with bd.
            string apires = clsApi.PostApijson("Horo/getbasicval", JsonConvert.SerializeObject(bd), "https://astro.astro-service.example/");
            Dictionary<string, string> dict = JsonConvert.DeserializeObject<Dictionary<string, string>>(apires);
            AstroClasses.clsAstroCalc.setBasicValues(bd, dict);
        }

        private async Task<bool> chkWartime()
        {
            // The date, time, country and place of bd go into the query string; bd.Country and
            // bd.Place come from the chosen place or from the defaults.
            string result = clsApi.PostApijson("wt/chkwt?dd="+bd.Date+"&mm="+bd.Month+"&yy="+bd.Year+"&hh="+bd.Hour+"&min="+bd.Minutes+
                "&ss="+bd.Seconds+"&Countryname="+bd.Country+"&place="+bd.Place,"" ,"https://api.astro-service.example/");

            // Sits outside the try, so a reply that cannot be parsed propagates to
            // showKundli_Tapped.
            Dictionary<string, string> dict = JsonConvert.DeserializeObject<Dictionary<string, string>>(result);
            try
            {

                // The keys differ in case ("War_Hour", "War_Minute" and "war_Sign"); a missing key
                // throws KeyNotFoundException, which the catch below absorbs.
                if (dict["War_Minute"] != "0" || dict["War_Hour"] != "0")
                {
                    bool answer = await DisplayAlert(clsGen.appname, "War/Summer Time Correction found.\n" +
                        "Do you want to to apply", "Apply", "No");
                    if (answer)
                    {
                        pkrWarSign.SelectedItem = dict["war_Sign"];
                        pkrWtHours.SelectedItem = dict["War_Hour"];
                        pkrWtMin.SelectedItem = dict["War_Minute"];
                        bd.WarTimeHour = dict["War_Hour"];
                        bd.WarTimeMin = dict["War_Minute"];
                        bd.WartimeSign=dict["war_Sign"];
                        // setBdValues already stored "bd", so it is written again here to include
                        // the correction.
                        Application.Current.Properties["bd"] = JsonConvert.SerializeObject(bd);
                    }
                }
            }  
            catch(Exception ex)
            {

            }
            // Returns true on every path that gets past the JSON parse.
            return true;
        }

        private async void btnSearchPlace_Clicked(object sender, EventArgs e)
        {
            await startindicator();
            searchplace sp = new searchplace();
            // SavingType 0 here and 1 in Button_Clicked are the only difference between the two
            // searchplace pages that this page opens.
            sp.SavingType = 0;
            await Navigation.PushAsync(sp);
            stopindicator();
        }

        private async void openButton_Tapped(object sender, EventArgs e)
        {
            // Without a stored credential the login page opens; if the permission check fails,
            // nothing happens.
            if (Preferences.ContainsKey("LoginCredential"))
            {
                if (await clsGen.checkPermission() == true)
                {
                    openBirthdata opndata = new openBirthdata("");
                    await Navigation.PushAsync(opndata);
                }
            }
            else
                Navigation.PushAsync(new loginuser(true));
        }
       

        // The ayanamsas in the order pkrAyan lists them.
        static readonly Ayanamsa[] ayanOrder = { Ayanamsa.ayanNCLahari, Ayanamsa.ayanSriSanatan, Ayanamsa.ayanKP, Ayanamsa.ayanKP2, Ayanamsa.ayanBVRaman, Ayanamsa.ayanManu, Ayanamsa.ayanSayan, Ayanamsa.ayanSPS };

        private void LoadAllSettings()
        {
            // Hindi maps to index 1 and every other language to 0. Setting SelectedIndex raises
            // the SelectedIndexChanged handlers, which write the same values back.
            PkrLang.SelectedIndex = clsAppSettings.DefaultLanguage == language.Hindi ? 1 : 0;
            // A stored value not in ayanOrder gives index -1, which PkrAyan_SelectedIndexChanged
            // ignores.
            pkrAyan.SelectedIndex = Array.IndexOf(ayanOrder, (Ayanamsa)clsAppSettings.Ayanamsha);
        }

        private void imgHome_Tapped(object sender, EventArgs e)
        {
            Navigation.PopToRootAsync();
        }

        private void hideAllPickers()
        {
            dateview.IsVisible = false;
            Monthview.IsVisible = false;
            yearview.IsVisible = false;
            hourview.IsVisible = false;
            minutesview.IsVisible = false;
            secondsview.IsVisible = false;
        }

        private void showPicker(View picker)
        {
            // Hides every view first, so at most one picker view is visible at a time.
            hideAllPickers();
            picker.IsVisible = true;
        }

        /// <summary>
        /// Each button opens its own view; picking a value then moves on through day, month, year,
        /// hour, minute and second.
        /// </summary>
        private void btnDate_Clicked(object sender, EventArgs e) => showPicker(dateview);
        private void btnMonth_Clicked(object sender, EventArgs e) => showPicker(Monthview);
        private void btnyear_Clicked(object sender, EventArgs e) => showPicker(yearview);
        private void btnHour_Clicked(object sender, EventArgs e) => showPicker(hourview);
        private void btnMinutes_Clicked(object sender, EventArgs e) => showPicker(minutesview);
        private void btnSeconds_Clicked(object sender, EventArgs e) => showPicker(secondsview);

        private void dateview_btnDateChange(object sender, EventArgs e)
        {
            btnDate.Text = ((Button)sender).Text;
            showPicker(Monthview);
        }
        private void dateview_btnNextChange(object sender, EventArgs e) => showPicker(Monthview);
        private void dateview_btnClose(object sender, EventArgs e) => closePickers();

        private void Monthview_btnMonthChange(object sender, EventArgs e)
        {
            // The month number is read from ClassId rather than from the button text.
            btnMonth.Text = ((Button)sender).ClassId;
            showPicker(yearview);
        }
        private void Monthview_btnNextChange(object sender, EventArgs e) => showPicker(yearview);
        private void Monthview_btnPreviousChange(object sender, EventArgs e) => showPicker(dateview);
        private void Monthview_btnClose(object sender, EventArgs e) => closePickers();

        private void yearview_btnYearChange(object sender, EventArgs e)
        {
            btnyear.Text = ((Button)sender).Text;
            showPicker(hourview);
        }
        private void yearview_btnNextChange(object sender, EventArgs e) => showPicker(hourview);
        private void yearview_btnPreviousChange(object sender, EventArgs e) => showPicker(Monthview);
        private void yearview_btnClose(object sender, EventArgs e) => closePickers();

        private void hourview_btnHourChange(object sender, EventArgs e)
        {
            btnHour.Text = ((Button)sender).Text;
            showPicker(minutesview);
        }
        private void hourview_btnNextChange(object sender, EventArgs e) => showPicker(minutesview);
        private void hourview_btnPreviousChange(object sender, EventArgs e) => showPicker(yearview);
        private void hourview_btnClose(object sender, EventArgs e) => closePickers();

        private void minutesview_btnMinutes(object sender, EventArgs e)
        {
            btnMinutes.Text = ((Button)sender).Text;
            showPicker(secondsview);
        }
        private void minutesview_btnNextChange(object sender, EventArgs e) => showPicker(secondsview);
        private void minutesview_btnPreviousChange(object sender, EventArgs e) => showPicker(hourview);
        private void minutesview_btnClose(object sender, EventArgs e) => closePickers();

        private void secondsview_btnSeconds(object sender, EventArgs e)
        {
            btnSeconds.Text = ((Button)sender).Text;
            // The seconds picker is the last step, so it closes the chain and triggers the date
            // check.
            closePickers();
        }
        private void secondsview_btnPreviousChange(object sender, EventArgs e) => showPicker(minutesview);
        private void secondsview_btnClose(object sender, EventArgs e) => closePickers();

        /// <summary>Hides the pickers; a date that does not exist (31 in month 2) reopens the day picker.</summary>
        private async void closePickers()
        {
            hideAllPickers();
            try
            {
                // The DateTime is built only to validate the date: year 2023, month 2, day 31
                // throws, and so does non-numeric text, which the catch also handles.
                new DateTime(Convert.ToInt32(btnyear.Text), Convert.ToInt32(btnMonth.Text), Convert.ToInt32(btnDate.Text));
            }
            catch (Exception)
            {
                await DisplayAlert(clsGen.appname, "Invalid Date", "Ok");
                dateview.IsVisible = true;
            }
        }

        private async void getCurrentLocation_Click(object sender, EventArgs e)
        {
            // Requests medium accuracy with a 10-second timeout; a null result means no location
            // was obtained.
            var location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10)));
            if (location == null)
            {
                await DisplayAlert(clsGen.appname, "Current location is not available", "Ok");
                return;
            }
            // Formats the coordinate with two decimals and adds a sign: latitude -33.8688 gives
            // "33.87S". The two decimals land in the minutes field unchanged, and the zone fields
            // are left as they are.
            string lat = Math.Abs(location.Latitude).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + (location.Latitude >= 0 ? "N" : "S");
            string lon = Math.Abs(location.Longitude).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + (location.Longitude >= 0 ? "E" : "W");
            setLattLongValue(lat, lon, null);
        }

        private void PkrChartStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new searchplace { SavingType = 1 });
        }

        private void PkrLang_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 1 selects Hindi and any other valid index selects English; the setting changes
            // at once, before any save.
            if (PkrLang.SelectedIndex >= 0)
                clsAppSettings.DefaultLanguage = PkrLang.SelectedIndex == 1 ? language.Hindi : language.English;
        }

        private void PkrAyan_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the int value of the matching ayanOrder entry, which setBdValues copies into
            // bd.ayanmasa.
            if (pkrAyan.SelectedIndex >= 0)
                clsAppSettings.Ayanamsha = (int)ayanOrder[pkrAyan.SelectedIndex];
        }

        /// <summary>A new, empty record: now, at the default place.</summary>
        private void newbd_Tapped(object sender, EventArgs e)
        {
            // Removing "SelectedBirthData" stops the next appearance from reloading that record;
            // "bd" is kept, so the next appearance loads the last stored record.
            Application.Current.Properties.Remove("SelectedBirthData");
            bd = new birthdata();
            DateTime now = DateTime.Now;
            entName.Text = "";
            btnDate.Text = now.Day.ToString();
            btnMonth.Text = now.Month.ToString();
            btnyear.Text = now.Year.ToString();
            btnHour.Text = now.Hour.ToString();
            btnMinutes.Text = now.Minute.ToString();
            btnSeconds.Text = now.Second.ToString();
            rbtnMale.IsChecked = true;
            pkrWarSign.SelectedIndex = 0;
            pkrWtHours.SelectedIndex = 0;
            pkrWtMin.SelectedIndex = 0;
            setTransitData();
            setplaceDefaultValues();
            // With the defaults just applied, the button shows "Delhi,India".
            btnSearchPlace.Text = bd.Place + "," + bd.Country;
        }

        /// <summary>
        /// Saves the form as a record of the signed-in user, in the folder chosen in PopupSaveFolder.
        /// The next sync sends it to the server.
        /// </summary>
        private async void saveButton_Tapped(object sender, EventArgs e)
        {
            var user = clsGen.getLoginCredential();
            if (user == null)
            {
                await Navigation.PushAsync(new loginuser(true));
                return;
            }
            var popup = new Popups.PopupSaveFolder(entName.Text);
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popup);
            // Waits until the popup closes; a popup closed without saving changes nothing.
            await popup.PopupClosedTask;
            if (!popup.save)
                return;
            setBdValues();
            // A shallow copy, so the file-specific fields set below do not change bd.
            birthdata record = bd.ShallowCopy();
            record.fileName = popup.Filename;
            // The name entered in the popup replaces the form's name in the saved record.
            record.Name = popup.Filename;
            record.catid = popup.selecteditem.Key;
            record.Userid = user.Userid;
            record.Token = user.Token;
            record.status = 0;
            record.lastUpdatedt = DateTime.Now;
            // Each save gets a new id and status 0; the record is appended to the existing list
            // and the whole file is rewritten, with no check for duplicates.
            record.birthdataId = Guid.NewGuid().ToString("N");
            var records = clsGen.getExistingbdList();
            records.Add(record);
            File.WriteAllText(clsAPIbirthdatamethods.birthdatafile, JsonConvert.SerializeObject(records));
            await DisplayAlert(clsGen.appname, "Birthdata Saved", "Ok");
        }

        /// <summary>Opens a recently opened record (kept in Preferences "Recentopen") into the form.</summary>
        private void lstviewRecent_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null || !Preferences.ContainsKey("Recentopen"))
                return;
            var recent = JsonConvert.DeserializeObject<List<birthdata>>(Preferences.Get("Recentopen", ""));
            // Matches by name, so the first record with that name is opened.
            var record = recent.FirstOrDefault(x => x.Name == e.SelectedItem.ToString());
            if (record == null)
                return;
            bd = record;
            setEntryValues(bd);
            btnSearchPlace.Text = bd.Place + "," + bd.Country;
            // Clearing the selection lets the same item be chosen again; it raises this handler
            // once more with null, which the first check returns on.
            lstviewRecent.SelectedItem = null;
        }

        void openSelectedBd(string filename)
        {
            string name = Path.GetFileNameWithoutExtension(birthdatafolder + "/"  + filename + ".txt");
        }
    }
}
