/*
 * Exercises birth-data entry: the popup opened from a home tile, the bdnew form reached through
 * personal details, saving into a folder and opening from it, and deleting records during sync.
 * Home(signedIn) returns either AppHost.Home's signed-out page or a signed-in page that App itself
 * chooses after a login is saved. OpenPopup and Enter fill the popup's named fields. Results are
 * read from the screen, from the static clsAstroCalc fields that AppHost.Init nulls before each
 * test, and from the saved record list and preferences.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using birthData.AstroClasses;
using birthData.Gen_Classes;
using birthData.Models;
using birthData.Pages;
using birthData.Popups;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace birthData.Tests
{
    /// <summary>The birth-data popup and form, place search, folders, sync and personal details.</summary>
    public class BirthDataTests
    {
        /// <summary>
        /// Signed in, the login goes into preferences before App is loaded, so the app picks its
        /// own first page; signed out, AppHost.Home builds the HomePage directly.
        /// </summary>
        static HomePage Home(bool signedIn)
        {
            if (!signedIn)
                return AppHost.Home();
            AppHost.Init();
            Preferences.Set("LoginCredential", StandIn.Login(StandIn.NewUser()));
            AppHost.Load(() => new App());
            Ui.Until(() => Screen.Current.TopPage is HomePage, "the home page");
            var home = (HomePage)AppHost.Top;
            AppHost.FirstAppearanceDone(home);
            return home;
        }

        /// <summary>
        /// The tile is a named Label; the popup is the last entry on the popup stack once that
        /// entry is a PopupBD.
        /// </summary>
        static PopupBD OpenPopup(HomePage home, string tile)
        {
            Ui.Tap(Ui.Find<Label>(home, tile));
            Ui.Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is PopupBD, "the birth-data popup");
            return Ui.Run(() => (PopupBD)PopupNavigation.Instance.PopupStack.Last());
        }

        /// <summary>
        /// Types the name, then as many of day, month, year, hour, minutes and seconds as are
        /// given, in that order. Fields not given are not typed again, so passing three values
        /// after the name changes only the date and leaves the earlier time in place.
        /// </summary>
        static void Enter(PopupBD popup, string name, params string[] dateTime)
        {
            Ui.Type(popup, "entName", name);
            string[] fields = { "entDate", "entMonth", "entYear", "entHour", "entMinutes", "entSeconds" };
            for (int i = 0; i < dateTime.Length; i++)
                Ui.Type(popup, fields[i], dateTime[i]);
        }

        /// <summary>
        /// A day the month does not have brings an Invalid Date alert, and clsAstroCalc.pp stays
        /// null from Init. A valid date fills pp, lagnachart and currentBirthdta, opens the Lal
        /// Kitab tabbed page and leaves no popup open.
        /// </summary>
        [Fact]
        public void PopupRefusesAnInvalidDateThenComputesTheChartAndOpensTheTilesPage()
        {
            var home = Home(signedIn: false);
            var popup = OpenPopup(home, "lblLalkitab");

            Enter(popup, "Meera", "31", "2", "1990", "10", "30", "0");
            Ui.Tap(popup, "btnOk");
            Ui.Until(() => AppHost.Alerts().Any(a => a.Message == "Invalid Date"), "the invalid-date alert");
            Assert.Null(clsAstroCalc.pp);

            // Only the date is retyped; the time entered above stays in the popup.
            Enter(popup, "Meera", "15", "8", "1990");
            Ui.Tap(popup, "btnOk");
            AppHost.Pushed<Pages.LalKitab.lalKitabtabbed>();
            // The computed chart has 26 entries in pp and 10 in lagnachart.
            Assert.Equal(26, clsAstroCalc.pp.Length);
            Assert.Equal(10, clsAstroCalc.lagnachart.Count);
            Assert.Equal("Meera", clsAstroCalc.currentBirthdta.Name);
            // getCurrnetbirthdata is read on the UI thread and must return the year that was
            // typed.
            Assert.Equal("1990", Ui.Run(() => clsGen.getCurrnetbirthdata()).Year);
            Assert.Empty(Ui.Run(() => PopupNavigation.Instance.PopupStack));
        }

        /// <summary>
        /// Personal details need an email before Submit moves on to bdnew. On that form the date is
        /// chosen through the picker views and the place from the search list. Show then computes
        /// the chart with the war-time correction and the ayanamsha that was chosen.
        /// </summary>
        [Fact]
        public void PersonalDetailsThenBdnewWithPickersPlaceWarTimeAndShow()
        {
            var home = Home(signedIn: false);
            Ui.TapText(home, "Personal Details");
            Ui.Until(() => Screen.Current.TopPage is personaldet, "the personal details");
            var details = (personaldet)AppHost.Top;
            Ui.Type(details, "entFather", "Mohan");
            Ui.Type(details, "entPhone", "9000000002");
            Ui.TapText(details, "Submit");
            Ui.Until(() => AppHost.Alerts().Any(a => a.Message == "Email Required"), "the email check");
            Ui.Type(details, "entEmail", "mohan@mail.example");
            Ui.TapText(details, "Submit");
            Ui.Until(() => Screen.Current.TopPage is bdnew, "the birth-data form");
            var form = (bdnew)AppHost.Top;
            // The war-time hours picker gets its items as the form finishes loading, so its items
            // show the form is ready.
            Ui.Until(() => Ui.Field<Picker>(form, "pkrWtHours").Items.Count > 0, "the form filled");

            Ui.Tap(Ui.Field<Button>(form, "btnDate"));
            var dateview = Ui.Field<DateTimePicker.Date>(form, "dateview");
            Ui.Until(() => dateview.IsVisible, "the day picker");
            Ui.TapText(dateview, "12");
            Ui.TapText(Ui.Field<DateTimePicker.Month>(form, "Monthview"), "MAR");
            var yearview = Ui.Field<DateTimePicker.Year>(form, "yearview");
            // The year view shows a range of years; its first ImageButton is tapped until a button
            // for the wanted year appears.
            while (!Ui.Descendants(yearview).OfType<Button>().Any(b => b.Text == "1944"))
                Ui.Tap(Ui.Descendants(yearview).OfType<ImageButton>().First());
            Ui.TapText(yearview, "1944");
            Ui.TapText(Ui.Field<DateTimePicker.Hour>(form, "hourview"), "9");
            Ui.TapText(Ui.Field<DateTimePicker.Minutes>(form, "minutesview"), "15");
            Ui.TapText(Ui.Field<DateTimePicker.Seconds>(form, "secondsview"), "0");
            // The picks are shown on the form's buttons, with the month as a number: MAR gives 3.
            Assert.Equal(new[] { "12", "3", "1944", "9", "15", "0" }, new[] { "btnDate", "btnMonth", "btnyear", "btnHour", "btnMinutes", "btnSeconds" }.Select(b => Ui.Field<Button>(form, b).Text));

            Ui.Tap(Ui.Field<Button>(form, "btnSearchPlace"));
            // The place list is read only after its ItemsSource is set.
            Ui.Until(() => Screen.Current.TopPage is searchplace place && ((ListView)place.FindByName("lstPlaces")).ItemsSource != null, "the place list");
            var places = Ui.Find<ListView>(AppHost.Top, "lstPlaces");
            Ui.TapRow(places, places.ItemsSource.Cast<placeList>().First(p => p.placename == "Mumbai"));
            // Choosing a row returns to the form, whose place button text then starts with the
            // chosen place.
            Ui.Until(() => Screen.Current.TopPage == form && Ui.Field<Button>(form, "btnSearchPlace").Text.StartsWith("Mumbai"), "the chosen place");
            // The place's zone meridian comes with its sign.
            Assert.Equal(("82", "30", "E"), Ui.Run(() => (Ui.Field<Entry>(form, "entZone1").Text, Ui.Field<Entry>(form, "entZone2").Text, (string)Ui.Field<Picker>(form, "pkrzonesign").SelectedItem)));

            // Current Location fails here with an alert and leaves the chosen place unchanged.
            Ui.TapText(form, "Current Location");
            Ui.Until(() => AppHost.Alerts().Any(a => a.Message == "Current location is not available"), "the location alert");
            // The picker writes clsAppSettings.Ayanamsha at once: index 2 gives ayanKP, replacing
            // the ayanNCLahari set by Init.
            Ui.Run(() => Ui.Field<Picker>(form, "pkrAyan").SelectedIndex = 2);
            Assert.Equal((int)Ayanamsa.ayanKP, clsAppSettings.Ayanamsha);

            // Show may open either horoscopePage or kund, so either page is accepted.
            Ui.TapText(form, "Show");
            Ui.Until(() => Screen.Current.TopPage is horoscopePage || Screen.Current.TopPage is kund, "the horoscope");
            // The correction for the chosen date is one hour with a plus sign. The zone is saved
            // from its three parts, so 82, 30 and E become 82.30E.
            Assert.Contains(AppHost.Alerts(), a => a.Message.StartsWith("War/Summer Time Correction found"));
            var bd = Ui.Run(() => clsGen.getCurrnetbirthdata());
            Assert.Equal(("1", "+", "Mohan", "Mumbai", "82.30E"), (bd.WarTimeHour, bd.WartimeSign, bd.FatherName, bd.Place, bd.Zone));
            Assert.NotNull(clsAstroCalc.pp);
            Assert.Equal("1944", clsAstroCalc.currentBirthdta.Year);
        }

        /// <summary>
        /// Signed in, Save asks for a folder; after saving into General the popup returns and the
        /// record is in the saved list. Open lists the folder, and choosing the record reloads it
        /// into the popup and stores it in Recentopen.
        /// </summary>
        [Fact]
        public void SaveIntoAFolderThenOpenItFromTheList()
        {
            var home = Home(signedIn: true);
            var popup = OpenPopup(home, "lblLalkitab");
            Enter(popup, "Kiran", "2", "10", "1985", "6", "5", "0");

            Ui.TapText(popup, "Save");
            Ui.Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is PopupSaveFolder, "the folder popup");
            var folder = Ui.Run(() => (PopupSaveFolder)PopupNavigation.Instance.PopupStack.Last());
            var folders = Ui.Find<ListView>(folder, "lstFolders");
            // The folder is chosen by its shown value among the list's key/value pairs; exactly
            // one must be General.
            Ui.Run(() => folders.SelectedItem = folders.ItemsSource.Cast<KeyValuePair<string, string>>().Single(f => f.Value == "General"));
            Ui.TapText(folder, "Save");
            Ui.Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() == popup, "the popup again");
            Assert.Contains(clsGen.getExistingbdList(), r => r.Name == "Kiran" && r.Year == "1985");

            Ui.TapText(popup, "Open");
            Ui.Until(() => Screen.Current.TopPage is openBirthdata open && open.catbd.Count > 0, "the saved record in its folder");
            var open = (openBirthdata)AppHost.Top;
            var files = Ui.Find<ListView>(open, "lstFiles");
            var kiran = Ui.Run(() => files.SelectedItem = open.catbd.Single(r => r.Name == "Kiran"));
            Ui.TapRow(files, kiran);
            Ui.Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() == popup, "the popup with the record");
            Assert.Equal("1985", Ui.Find<Entry>(popup, "entYear").Text);
            // Recentopen holds a JSON list of birthdata, and the record just opened is at index 0.
            Assert.Equal("Kiran", JsonConvert.DeserializeObject<List<birthdata>>(Preferences.Get("Recentopen", ""))[0].Name);
        }

        /// <summary>
        /// Two records are written to the app's birth-data file, then listed, synced, and one is
        /// deleted from its row. After StandIn.Post is given the other record with the user's id,
        /// the reopened page must raise the delete confirmation and list nothing while it is asked.
        /// Once confirmed, the record is dropped with no crash.
        /// </summary>
        [Fact]
        public void DeleteARecordAndConfirmTheServersDeleteRequestOnSync()
        {
            var home = Home(signedIn: true);
            var user = clsGen.getLoginCredential();
            // Each id gets a new GUID suffix, so records from earlier tests cannot match. All
            // records go in folder 1 and carry the current time as lastUpdatedt.
            var records = new[] { "Asha", "Dev" }.Select(n => new birthdata { Name = n, catid = "1", birthdataId = n + Guid.NewGuid().ToString("N"), Date = "1", Month = "1", Year = "2000", Hour = "0", Minutes = "0", Seconds = "0", Place = "Pune", lastUpdatedt = DateTime.Now }).ToList();
            // Written before the page is pushed, so its first load and sync both see the two
            // records.
            File.WriteAllText(clsAPIbirthdatamethods.birthdatafile, JsonConvert.SerializeObject(records));
            var nav = Xamarin.Forms.Application.Current.MainPage.Navigation;

            Ui.Run(() => nav.PushAsync(new openBirthdata("")));
            // A count of 2 after the page's own sync shows it neither lost nor doubled a record.
            Ui.Until(() => Screen.Current.TopPage is openBirthdata page && page.catbd.Count == 2, "both records listed after the sync");
            var open = (openBirthdata)AppHost.Top;
            // Sync Now runs in the background; the list it refills is changed on the UI thread.
            var listedOffTheUiThread = false;
            // The handler runs on whichever thread changes the list; any change off the UI thread
            // sets the flag, which is asserted after the sync.
            open.catbd.CollectionChanged += (s, e) => listedOffTheUiThread |= !UiThread.IsCurrent;
            Ui.TapText(NavigationPage.GetTitleView(open), "Sync Now");
            // The sync counts as done only when its alert has appeared, the indicator has stopped
            // and both records are listed again.
            Ui.Until(() => AppHost.Alerts().Any(a => a.Title == "Sync Now") && !Ui.Find<ActivityIndicator>(open, "activity").IsRunning && open.catbd.Count == 2, "the sync");
            Assert.False(listedOffTheUiThread);
            var asha = Ui.Run(() => open.catbd.IndexOf(open.catbd.Single(r => r.Name == "Asha")));
            // The row's delete control is the only ImageButton in the cell at the record's index
            // in catbd.
            var delete = Ui.Descendants(((ViewCell)Ui.RowCell(Ui.Find<ListView>(open, "lstFiles"), asha)).View).OfType<ImageButton>().Single();
            Ui.Tap(delete);
            Ui.Until(() => open.catbd.Count == 1, "the deleted record gone");
            Assert.DoesNotContain(clsGen.getExistingbdList(), r => r.Name == "Asha");

            var dev = records.Single(r => r.Name == "Dev");
            // The request carries the signed-in user's id from the saved login.
            dev.Userid = user.Userid;
            StandIn.Post("https://api.birthrecords.example/bd/Del", new[] { dev });
            Ui.Run(() => nav.PopAsync());
            var reopened = Ui.Run(() => new openBirthdata(""));
            Ui.Run(() => nav.PushAsync(reopened));
            Ui.Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is birthData_Lordenex.Popups.deleteConfirmation, "the delete request");
            // While the request is asked, the page lists nothing it would have to take back.
            System.Threading.Thread.Sleep(300);
            Assert.Empty(Ui.Run(() => reopened.catbd.ToList()));
            var confirm = Ui.Find<Button>(Ui.Run(() => PopupNavigation.Instance.PopupStack.Last()), "btnConfirm");
            // Confirm is tapped twice; the record must still be removed and AppHost.Crashes must
            // stay empty.
            Ui.Tap(confirm);
            Ui.Tap(confirm);
            // Done only when the record is gone from the saved list and the page's indicator has
            // stopped.
            Ui.Until(() => !clsGen.getExistingbdList().Any(r => r.Name == "Dev") && !Ui.Find<ActivityIndicator>(reopened, "activity").IsRunning, "the confirmed deletion");
            Assert.Empty(Ui.Run(() => reopened.catbd.ToList()));
            Assert.Empty(AppHost.Crashes());
        }
    }
}
