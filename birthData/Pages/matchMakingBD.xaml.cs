/*
 * Collects one first person's birth record and a list of second-person records, shows each as two
 * lines of text, and on submit stores a combined record in the application properties and opens a
 * carousel page with them. Records come either from a reusable PopupBD, through chkPopResult, or
 * from an openBirthdata page, which leaves its choice in the application properties for
 * OnAppearing to read when this page shows again. The index field links the button that picked a
 * second-person slot to addToCollection, which fills that slot. The blnOpen and blnSubmit flags
 * tell OnAppearing which page it is returning from.
 */
using birthData.Models;
using birthData.Popups;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class matchMakingBD : ContentPage
    {
        /// <summary>
        /// The first person's record; btnSubmit refuses to continue while it is null.
        /// </summary>
        birthdata bd1;
        birthdata bd2;
        /// <summary>
        /// One popup instance is reused for every edit, so its bd, blnSecondPerson and
        /// PopupClosedTask hold whatever the last use left there.
        /// </summary>
        PopupBD popup = new PopupBD(2);
        public bool appear = false;
        /// <summary>
        /// Display text for the second-person slots, where an empty string is an unfilled slot;
        /// birthdataVals holds the records of the filled slots in the same top-to-bottom order.
        /// </summary>
        ObservableCollection<string> lstSecondPerson = new ObservableCollection<string>();
        public System.Collections.Generic.List<birthdata> birthdataVals = new System.Collections.Generic.List<birthdata>();
        bool blnOpen = false;
        bool blnSubmit = false;
        public matchMakingBD()
        {
            InitializeComponent();
            BindingContext = this;

            cvSecondPerson.ItemsSource = lstSecondPerson;

        }

        /// <summary>
        /// The first appearance loads the record stored under "bd" and creates one empty slot.
        /// Later appearances act on whichever page the user is returning from.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (blnSubmit)
            {
                // Returning from the carousel only clears the flag, so the entered data is kept as
                // it is.
                blnSubmit = false;
            }
            else
            {
                if (appear)
                {
                    if (!blnOpen)
                    {
                        try
                        {
                            
                            // Only a completed close task is inspected. If it ended with "Open",
                            // "Save" or "Place", the popup is shown again; any other result leaves
                            // the page as it is.
                            if (popup.PopupClosedTask != null)
                            {
                                if (popup.PopupClosedTask.IsCompleted)
                                {
                                    if (popup.PopupClosedTask.Result == "Open")
                                    {
                                        chkPopResult();
                                    }
                                    else if (popup.PopupClosedTask.Result == "Save")
                                    {
                                        chkPopResult();
                                    }
                                    else if (popup.PopupClosedTask.Result == "Place")
                                    {
                                        chkPopResult();
                                    }
                                }
                            }
                        }
                        catch (Exception) { }
                    }
                    else
                    {
                        // A selection is read at most once, because its key is removed after use.
                        // The male key fills the first person and takes precedence over the female
                        // key, which fills the slot at index.
                        if (Application.Current.Properties.ContainsKey("SelectedBirthDataMale"))
                        {
                            bd1 = JsonConvert.DeserializeObject<birthdata>(Application.Current.Properties["SelectedBirthDataMale"].ToString());
                            setValues(bd1, lblFirstPerson);
                            Application.Current.Properties.Remove("SelectedBirthDataMale");
                        }
                        else if (Application.Current.Properties.ContainsKey("SelectedBirthDataFemale"))
                        {
                            bd2 = JsonConvert.DeserializeObject<birthdata>(Application.Current.Properties["SelectedBirthDataFemale"].ToString());
                            addToCollection(bd2);
                            Application.Current.Properties.Remove("SelectedBirthDataFemale");
                        }
                        blnOpen = false;
                    }
                }
                else
                {

                    if (Application.Current.Properties.ContainsKey("bd"))
                    {
                        string js = Application.Current.Properties["bd"].ToString();
                        bd1 = JsonConvert.DeserializeObject<birthdata>(js);
                        setValues(bd1, lblFirstPerson);
                    }
                    // This creates the single empty slot the user starts with.
                    lstSecondPerson.Insert(0, "");

                    appear = true;
                }
            }
        }
        /// <summary>
        /// Copies the first record into the M-prefixed fields and the second into the F-prefixed
        /// ones. Both arguments must be non-null.
        /// </summary>
        clsBirthdataMM getbdMM(birthdata bdfirst, birthdata bdSecond)
        {

            DateTime dtSelected;
            dtSelected = DateTime.Now;
            // Building transitTime from its parts drops the fractional seconds, so 10:15:30.789
            // becomes 10:15:30.
            return new clsBirthdataMM
            {
                MName = bdfirst.Name,
                MDate = bdfirst.Date,
                MMonth = bdfirst.Month,
                MYear = bdfirst.Year,
                MHour = bdfirst.Hour,
                MMinutes = bdfirst.Minutes,
                MSeconds = bdfirst.Seconds,
                MTimeZone = bdfirst.TimeZone,
                MLattitude = bdfirst.Lattitude,
                MLongitude = bdfirst.Longitude,
                MPlace = bdfirst.Place,
                MWarTimeHour = bdfirst.WarTimeHour,
                MWarTimeMin = bdfirst.WarTimeMin,
                MWartimeSign = bdfirst.WartimeSign,
                Mayanmasa = bdfirst.ayanmasa,
                Mtruerahuketu = bdfirst.truerahuketu,


                FName = bdSecond.Name,
                FDate = bdSecond.Date,
                FMonth = bdSecond.Month,
                FYear = bdSecond.Year,
                FHour = bdSecond.Hour,
                FMinutes = bdSecond.Minutes,
                FSeconds = bdSecond.Seconds,
                FTimeZone = bdSecond.TimeZone,
                FLattitude = bdSecond.Lattitude,
                FLongitude = bdSecond.Longitude,
                FPlace = bdSecond.Place,
                FWarTimeHour = bdSecond.WarTimeHour,
                FWarTimeMin = bdSecond.WarTimeMin,
                FWartimeSign = bdSecond.WartimeSign,
                Fayanmasa = bdSecond.ayanmasa,
                Ftruerahuketu = bdSecond.truerahuketu,
                transitTime = new DateTime(dtSelected.Year, dtSelected.Month, dtSelected.Day, dtSelected.Hour, dtSelected.Minute, dtSelected.Second),
            };
        }
        async void btAddNew_Clicked(System.Object sender, System.EventArgs e)
        {
            // Handing bd1 to the popup lets the user edit the current first person, and clearing
            // blnSecondPerson sends the result to the first-person label.
            popup.bd = bd1;
            popup.blnSecondPerson = false;
            chkPopResult();
        }
        /// <summary>
        /// Shows the popup and waits until it closes. Only an "Ok" result is applied, and
        /// blnSecondPerson decides whether it replaces the first person or fills the slot at index.
        /// </summary>
        async void chkPopResult()
        {
            await PopupNavigation.Instance.PushAsync(popup, true);
            await popup.PopupClosedTask;
            if (popup.PopupClosedTask.Result == "Ok")
            {
                birthdata bd = popup.bd;
                if (!popup.blnSecondPerson)
                {
                    bd1 = bd;
                    setValues(bd, lblFirstPerson);

                }
                else
                {
                    bd2 = bd;
                    addToCollection(bd);
                }
            }
        }
        async void btAddNewSecond_Clicked(System.Object sender, System.EventArgs e)
        {
            // The slot of this button receives the result, entered on a fresh record (the popup
            // edits its record in place, so the first person's must not be handed on).
            index = lstSecondPerson.IndexOf(((Button)sender).CommandParameter.ToString());
            popup.bd = null;
            popup.blnSecondPerson = true;
            chkPopResult();
        }
        void btnSubmit_Clicked(System.Object sender, System.EventArgs e)
        {
            if (bd1 == null)
            {
                DisplayAlert("Kundli Chakra Lite", "Select First Person's Data", "Ok");
            }
            else if (birthdataVals.Count <= 0)
            {
                DisplayAlert("Kundli Chakra Lite", "Select Second Person's Data", "Ok");
            }
            else
            {
                // Setting the flag before navigating keeps OnAppearing from reprocessing anything
                // when the carousel is closed.
                blnSubmit = true;
                // Because birthdataVals follows slot order, bd2 is the record of the topmost
                // filled slot.
                bd2 = birthdataVals[0];
                Application.Current.Properties["bdMM"] = JsonConvert.SerializeObject(getbdMM(bd1, bd2));

                var page = new MatchMakingcarousel(birthdataVals,bd1);
                

                Navigation.PushAsync(page);
            }
        }
        /// <summary>
        /// Writes the name, the date as day/month/year and the time as hour:minutes:seconds on one
        /// line, with place, city and country on a second line.
        /// </summary>
        void setValues(birthdata bd, Label lb)
        {
            lb.Text = bd.Name + "  " + bd.Date + "/" + bd.Month + "/" + bd.Year + " " + bd.Hour + ":" + bd.Minutes + ":" + bd.Seconds + "\n";
            lb.Text += bd.Place + " " + bd.City + " " + bd.Country;
        }

        void addToCollection(birthdata bd)
        {
            string s = bd.Name + "  " + bd.Date + "/" + bd.Month + "/" + bd.Year + " " + bd.Hour + ":" + bd.Minutes + ":" + bd.Seconds + "\n";
            s += bd.Place + " " + bd.City + " " + bd.Country;
            // The slot at index is replaced in place. Its record goes after the records of the
            // filled slots above it, replacing the slot's old record if it had one, so the data
            // list stays in the order of the filled slots.
            int at = System.Linq.Enumerable.Count(System.Linq.Enumerable.Take(lstSecondPerson, index), x => x != "");
            if (lstSecondPerson[index] == "")
                birthdataVals.Insert(at, bd);
            else
                birthdataVals[at] = bd;
            lstSecondPerson.RemoveAt(index);
            lstSecondPerson.Insert(index, s);
            // Setting ItemsSource to null and back makes the view reload the whole list.
            cvSecondPerson.ItemsSource = null;
            cvSecondPerson.ItemsSource = lstSecondPerson;
        }
        void btnOpen_Clicked(System.Object sender, System.EventArgs e)
        {
            open("Male");
        }
        /// <summary>
        /// The default of 0 is the top slot. IndexOf returns the first matching text, so when
        /// several slots are empty the topmost empty one is chosen.
        /// </summary>
        int index = 0;
        void btnOpen2_Clicked(System.Object sender, System.EventArgs e)
        {
            string str = ((Button)sender).CommandParameter.ToString();
            index = lstSecondPerson.IndexOf(str);
            open("Female");
        }
        void btnAddNewSecondPerson_Clicked(System.Object sender, System.EventArgs e)
        {
            // A new empty slot goes on top. It adds no record, so the order of birthdataVals stays
            // aligned with the filled slots.
            lstSecondPerson.Insert(0, "");
        }
        void btnSaveGroup_Clicked(System.Object sender, System.EventArgs e)
        {
        }
        void btnOpenGroup_Clicked(System.Object sender, System.EventArgs e)
        {
        }
        /// <summary>
        /// Without a stored credential the login page is pushed and blnOpen stays false. blnOpen is
        /// set only after the permission check passes, so only a real selection page triggers the
        /// property read in OnAppearing.
        /// </summary>
        async void open(string type)
        {
            if (Preferences.ContainsKey("LoginCredential"))
            {
                if (await Gen_Classes.clsGen.checkPermission())
                {
                    blnOpen = true;
                    var page = new openBirthdata(type);
                    await Navigation.PushAsync(page);
                }
            }
            else
            {
                Navigation.PushAsync(new Pages.loginuser(true));
            }
        }


        /// <summary>
        /// While the popup is shown, Back closes it, and returning true stops the page itself from
        /// being popped.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (popup.IsVisible && PopupNavigation.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
                return true;
            }
            return base.OnBackButtonPressed();
        }
    }
}
