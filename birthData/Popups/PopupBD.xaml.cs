/*
 * Collects or edits a birth record in a popup and passes control onward. Each showing rebuilds its
 * state in OnAppearing: bd comes from what the caller set, else Properties "bd", else the current
 * moment at the default place, and a record under "SelectedBirthData" or a place under
 * "selectedPlace" then overrides it and is removed. Open, Place and Save close the popup first and
 * complete PopupClosedTask with their name, so the caller can tell why it closed. Ok checks the
 * date, computes the chart through Horo/getbasicval and opens the page for the mode.
 */
using birthData.AstroClasses;
using birthData.Gen_Classes;
using birthData.Models;
using birthData.Pages;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Popups
{
    /// <summary>
    /// The birth data every chart asks for. "Open", "Save" and "Place" close it (PopupClosedTask gives the
    /// button) after showing openBirthdata, the save folder or searchplace; the caller shows it again when its
    /// page reappears, and it then takes up the chosen record or place. "Ok" makes the data the current chart
    /// (Properties["bd"], clsAstroCalc through Horo/getbasicval) and opens the page of the mode:
    /// 0 horoscope, 1 SPS, 2 match making (the caller reads bd), 3 predictions, 4 predictions,
    /// 5 Lal Kitab, 6 Lal Kitab varshphal, 7 grah paribhasha.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupBD : PopupPage
    {
        /// <summary>
        /// Chooses the page opened after Ok; mode 2 skips the chart computation and any page.
        /// </summary>
        readonly int mode;
        /// <summary>
        /// Replaced on a showing after it has completed, so a caller must read PopupClosedTask
        /// again after each showing rather than keep an earlier task.
        /// </summary>
        TaskCompletionSource<string> closed = new TaskCompletionSource<string>();

        public PopupBD(int mode)
        {
            InitializeComponent();
            this.mode = mode;
        }

        public Task<string> PopupClosedTask => closed.Task;
        /// <summary>The birth data shown; set it before showing to edit a given record.</summary>
        public birthdata bd { get; set; }
        public bool blnSecondPerson { get; set; }
        /// <summary>The page of the horoscope the caller shows again after "Ok".</summary>
        public int horoscopeIndex { get; set; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A completed task cannot complete again, so a fresh source is made for this showing.
            if (closed.Task.IsCompleted)
                closed = new TaskCompletionSource<string>();
            // bd is kept between showings, so values read into it before closing for the place
            // search are still there on return.
            if (bd == null)
                bd = clsGen.CheckPropertiesContains("bd") ? JsonConvert.DeserializeObject<birthdata>(Application.Current.Properties["bd"].ToString()) : DefaultBirthdata();
            if (clsGen.CheckPropertiesContains("SelectedBirthData"))
            {
                bd = JsonConvert.DeserializeObject<birthdata>(Application.Current.Properties["SelectedBirthData"].ToString());
                Application.Current.Properties.Remove("SelectedBirthData");
            }
            // The chosen place replaces only the location fields; name, date and time stay as
            // entered.
            if (clsGen.CheckPropertiesContains("selectedPlace"))
            {
                placeList place = (placeList)Application.Current.Properties["selectedPlace"];
                bd.Place = place.placename;
                bd.City = place.cityname;
                bd.Country = place.country;
                // Latitude, longitude and zone are stored as number text with its sign appended.
                bd.Lattitude = place.latitude + place.latsign;
                bd.Longitude = place.longitude + place.longsign;
                bd.TimeZone = place.Timezone;
                bd.Zone = place.zone + place.zonesign;
                Application.Current.Properties.Remove("selectedPlace");
            }
            showValues();
        }

        static birthdata DefaultBirthdata()
        {
            DateTime now = DateTime.Now;
            placeList place = clsGen.GetDefaultPlace();
            return new birthdata
            {
                Name = "", gender = "Male",
                Date = now.Day.ToString(), Month = now.Month.ToString(), Year = now.Year.ToString(),
                Hour = now.Hour.ToString(), Minutes = now.Minute.ToString(), Seconds = now.Second.ToString(),
                Place = place.placename, City = place.cityname, Country = place.country,
                Lattitude = place.latitude + place.latsign, Longitude = place.longitude + place.longsign,
                TimeZone = place.Timezone, Zone = place.zone + place.zonesign,
                WarTimeHour = "0", WarTimeMin = "0", WartimeSign = "+",
            };
        }

        void showValues()
        {
            entName.Text = bd.Name;
            // Any gender other than "Female" shows as Male.
            rbtnMale.IsChecked = bd.gender != "Female";
            rbtnFemale.IsChecked = bd.gender == "Female";
            entDate.Text = bd.Date;
            entMonth.Text = bd.Month;
            entYear.Text = bd.Year;
            entHour.Text = bd.Hour;
            entMinutes.Text = bd.Minutes;
            entSeconds.Text = bd.Seconds;
            btnPlace.Text = bd.Place + ", " + bd.Country;
            lblPlace.Text = bd.Lattitude + "  " + bd.Longitude + "  " + bd.TimeZone;
        }

        /// <summary>The entered values into bd; false (with the pickers' "Invalid Date") when the date or time does not exist.</summary>
        async Task<bool> readValues()
        {
            try
            {
                // Building a DateTime checks all six fields together, so 31 April or hour 24
                // fails, as does text that is not a number; each case gets the same alert.
                new DateTime(Convert.ToInt32(entYear.Text), Convert.ToInt32(entMonth.Text), Convert.ToInt32(entDate.Text),
                    Convert.ToInt32(entHour.Text), Convert.ToInt32(entMinutes.Text), Convert.ToInt32(entSeconds.Text));
            }
            catch (Exception)
            {
                await DisplayAlert(clsGen.appname, "Invalid Date", "Ok");
                return false;
            }
            bd.Name = entName.Text;
            bd.gender = rbtnFemale.IsChecked ? "Female" : "Male";
            // The int round trip drops leading zeros, e.g. "05" is stored as "5".
            bd.Date = Convert.ToInt32(entDate.Text).ToString();
            bd.Month = Convert.ToInt32(entMonth.Text).ToString();
            bd.Year = Convert.ToInt32(entYear.Text).ToString();
            bd.Hour = Convert.ToInt32(entHour.Text).ToString();
            bd.Minutes = Convert.ToInt32(entMinutes.Text).ToString();
            bd.Seconds = Convert.ToInt32(entSeconds.Text).ToString();
            // The current ayanamsha and true node setting from the app settings go with the record
            // to the server.
            bd.ayanmasa = clsAppSettings.Ayanamsha;
            bd.truerahuketu = clsAppSettings.rahuketu;
            return true;
        }

        async Task close(string result)
        {
            // The popup is removed only while it is on the stack, so close can also run when it is
            // already gone.
            if (PopupNavigation.Instance.PopupStack.Contains(this))
                await PopupNavigation.Instance.RemovePageAsync(this);
            // TrySetResult ignores a second completion, so only the first result of a showing
            // counts.
            closed.TrySetResult(result);
        }

        static INavigation navigation => Application.Current.MainPage.Navigation;

        async void btnOpen_Clicked(object sender, EventArgs e)
        {
            await close("Open");
            if (clsGen.getLoginCredential() == null)
                await navigation.PushAsync(new loginuser(true));
            else
                await navigation.PushAsync(new openBirthdata(""));
        }

        async void btnPlace_Clicked(object sender, EventArgs e)
        {
            // The result is not checked: the place search opens even after an "Invalid Date"
            // alert, and valid entries stay in bd for the next showing.
            await readValues();
            await close("Place");
            await navigation.PushAsync(new searchplace { SavingType = 0 });
        }

        /// <summary>Saves the entered data as a record of the signed-in user, in a folder, then shows the popup again.</summary>
        async void btnSave_Clicked(object sender, EventArgs e)
        {
            if (!await readValues())
                return;
            await close("Save");
            var user = clsGen.getLoginCredential();
            if (user == null)
            {
                await navigation.PushAsync(new loginuser(true));
                return;
            }
            // Asks for a file name and folder and waits until that popup closes.
            var folder = new PopupSaveFolder(bd.Name);
            await PopupNavigation.Instance.PushAsync(folder);
            await folder.PopupClosedTask;
            if (folder.save)
            {
                // The copy takes the record fields so bd keeps its own name; Name and fileName
                // both take the chosen file name.
                birthdata record = bd.ShallowCopy();
                record.Name = folder.Filename;
                record.fileName = folder.Filename;
                record.catid = folder.selecteditem.Key;
                record.Userid = user.Userid;
                record.status = 0;
                record.lastUpdatedt = DateTime.Now;
                // A new 32-hex-digit id ("N" format, no hyphens) for each save, so saving twice
                // adds two records.
                record.birthdataId = Guid.NewGuid().ToString("N");
                // The record is added to the existing list and the whole file is written again.
                var records = clsGen.getExistingbdList();
                records.Add(record);
                System.IO.File.WriteAllText(clsAPIbirthdatamethods.birthdatafile, JsonConvert.SerializeObject(records));
                DependencyService.Get<Interfaces.IToastMessage>().Show("Birthdata Saved");
            }
            // Shown again after the folder popup whether or not the user saved.
            await PopupNavigation.Instance.PushAsync(this);
        }

        async void btnOk_Clicked(object sender, EventArgs e)
        {
            if (!await readValues())
                return;
            // Match making needs only the entered data; the caller reads bd once the "Ok" result
            // arrives.
            if (mode == 2)
            {
                await close("Ok");
                return;
            }
            activity.IsRunning = true;
            string reply = clsApi.PostApijson("Horo/getbasicval", JsonConvert.SerializeObject(bd), clsApi.rootUrl_KPS);
            activity.IsRunning = false;
            Dictionary<string, string> data;
            // A failure to parse the reply or to set the chart values is reported, with the
            // message depending on NetConnected, and the popup stays open.
            try
            {
                data = JsonConvert.DeserializeObject<Dictionary<string, string>>(reply);
                clsAstroCalc.setBasicValues(bd, data);
            }
            catch (Exception)
            {
                await DisplayAlert(clsGen.appname, clsGen.NetConnected ? "Unable to compute the chart" : "Internet Required", "Ok");
                return;
            }
            // Kept as a JSON string; a later OnAppearing parses it back when no bd was given.
            Application.Current.Properties["bd"] = JsonConvert.SerializeObject(bd);
            await close("Ok");
            await openPage();
        }

        async Task openPage()
        {
            // The current page is read before anything is pushed; modes 0, 3 and 4 refresh a page
            // of their kind that is already open instead of stacking a second one.
            Page current = (Application.Current.MainPage as NavigationPage)?.CurrentPage;
            switch (mode)
            {
                case 0:
                    if (current is horoscopePage horoscope)
                        horoscope.setPage();
                    else
                        await navigation.PushAsync(new horoscopePage());
                    break;
                case 1:
                    await navigation.PushAsync(new kund() { Title = "SPS" });
                    break;
                case 3:
                case 4:
                    if (current is PredictionCarosl predictions)
                        predictions.setPage();
                    else
                        await navigation.PushAsync(new PredictionCarosl());
                    break;
                case 5:
                    await navigation.PushAsync(new Pages.LalKitab.lalKitabtabbed());
                    break;
                case 6:
                    await navigation.PushAsync(new Pages.LalKitab.pgLalkitabVarshphal());
                    break;
                case 7:
                    await navigation.PushAsync(new Pages.LalKitab.pgGrahParibhasha());
                    break;
            }
        }
    }
}
