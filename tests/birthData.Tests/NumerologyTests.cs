/*
 * Drives the numerology screens end to end through the Ui helper: a home tile is tapped, the short
 * name-and-date popup is filled or bypassed, and each check polls labels, list rows or the
 * navigation stack on the UI thread until the expected value shows. The current input is kept as a
 * bdshort in Application.Current.Properties["NumerologyInput"]. Tests either save it through the
 * popup or seed it directly before navigating, and then assert that edits rewrote it. The matching
 * tests work out the reduced digit sums in their comments and compare them with the (No, Result)
 * pairs that Rows reads from each ListView.
 */
using System;
using System.Linq;
using birthData.ContentViews;
using birthData.Gen_Classes;
using birthData.Models;
using birthData.Pages;
using birthData.Pages.Numerology;
using birthData.Pages.Predictions;
using birthData.Popups;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace birthData.Tests
{
    /// <summary>Numerology: the report, the daily readings, partner and number matching, and the Lo-Shu grids.</summary>
    public class NumerologyTests
    {
        /// <summary>Fills the open bdShortInput with Ravi Kumar, 22/1/1990 and saves it.</summary>
        static void EnterRavi(string tileOrNull = null)
        {
            // The popup is pushed after the tile's tap returns, so this polls until it is on top.
            // LastOrDefault yields null on an empty stack, and the is-test is then simply false.
            Ui.Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is bdShortInput, "the name and date popup");
            var popup = Ui.Run(() => (bdShortInput)PopupNavigation.Instance.PopupStack.Last());
            // Saving with an empty name first makes every caller also check the popup's refusal
            // alert before the real data is typed.
            Ui.Type(popup, "entName", "");
            Ui.Tap(popup, "btnSave");
            Ui.Until(() => AppHost.Alerts().Any(a => a.Message == "Enter a Valid Name"), "the empty name refused");
            Ui.Type(popup, "entName", "Ravi Kumar");
            Ui.Type(popup, "entDD", "22");
            Ui.Type(popup, "entMM", "1");
            Ui.Type(popup, "entYY", "1990");
            // This returns right after the save. Callers wait for whatever page or label the saved
            // input should produce.
            Ui.Tap(popup, "btnSave");
        }

        /// <summary>
        /// Only non-empty Label.Text values from the root and all of its logical descendants are
        /// collected, read once on the UI thread. Labels that carry only FormattedText give nothing
        /// here.
        /// </summary>
        static string[] Texts(Element root) => Ui.Descendants(root).OfType<Label>().Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t)).ToArray();

        [Fact]
        public void ReportTabsShowTheReadingsOfTheNameAndDate()
        {
            var home = AppHost.Home();
            Ui.Tap(Ui.Find<Label>(home, "lblpred"));
            EnterRavi();
            Ui.Until(() => Screen.Current.TopPage is Character, "the report");
            // The tab page is taken from the main navigation stack because the top page is the
            // Character page. Single fails if the tab page is absent or was pushed twice.
            var report = Ui.Run(() => Screen.Current.Application.MainPage.Navigation.NavigationStack.OfType<NumerologyTabPage>().Single());
            Assert.Equal("Ravi Kumar", ((bdshort)Xamarin.Forms.Application.Current.Properties["NumerologyInput"]).Name);
            // Each tab is selected first, then polled until one of its labels contains the
            // fragment, because the text can arrive after the switch.
            foreach (var (tab, text) in new[] { (0, "born on day 22"), (2, "Drawbacks:"), (4, "Also favourable"), (7, "Later:"), (9, "Vocation:") })
            {
                Ui.Run(() => report.CurrentPage = report.Children[tab]);
                Ui.Until(() => Texts(report.Children[tab]).Any(t => t.Contains(text)), "tab " + tab);
            }
            // Tab 4 must show both phrases in one label, not in two separate ones.
            Assert.Contains(Texts(report.Children[4]), t => t.Contains("Lucky colours: blue") && t.Contains("Also favourable"));
            // AppHost is expected to have recorded no plain-http request while the report was
            // built.
            Assert.Empty(AppHost.PlainHttp());
        }

        [Fact]
        public void TheNameAndDateFormKeepsTheGenderAndRefusesAnImpossibleDate()
        {
            AppHost.Home();
            // The seeded gender "1" is what the assertion below expects to check the female radio
            // button.
            Ui.Run(() => Xamarin.Forms.Application.Current.Properties["NumerologyInput"] = new bdshort { Name = "Meera Rao", Date = "3", Month = "5", Year = "1992", gender = "1" });
            var page = Ui.Run(() => new numerology());
            Ui.Run(() => Screen.Current.Application.MainPage.Navigation.PushAsync(page));
            Ui.Until(() => Ui.Find<Entry>(page, "EntName").Text == "Meera Rao", "the last report's input");
            Assert.True(Ui.Find<RadioButton>(page, "rbtnFeMale").IsChecked);

            // 31, then February, then a year: choosing the year checks the date.
            Ui.Tap(page, "btnDate");
            // The pickers chain: picking a day reveals the month view, and picking a month reveals
            // the year view. Hence the waits for visibility.
            Ui.TapText(Ui.Find<DateTimePicker.Date>(page, "dateview"), "31");
            Ui.Until(() => Ui.Find<DateTimePicker.Month>(page, "Monthview").IsVisible, "the month picker");
            Ui.TapText(Ui.Find<DateTimePicker.Month>(page, "Monthview"), "FEB");
            Ui.Until(() => Ui.Find<DateTimePicker.Year>(page, "yearview").IsVisible, "the year picker");
            Ui.TapText(Ui.Find<DateTimePicker.Year>(page, "yearview"), "2000");
            // 2000 is a leap year, but February still has only 29 days, so day 31 is refused. The
            // day view being visible again shows that the user is sent back to choose a day.
            Ui.Until(() => AppHost.Alerts().Any(a => a.Message == "Invalid Date") && Ui.Find<DateTimePicker.Date>(page, "dateview").IsVisible, "the invalid-date alert");
        }

        [Fact]
        public void DailyMonthlyAndYearlyReadingsOfTheEditedInput()
        {
            var home = AppHost.Home();
            Ui.TapText(home, "Daily & Monthly Prediction");
            EnterRavi();
            Ui.Until(() => Screen.Current.TopPage is pgDailyPred, "the daily reading");
            Assert.Equal("22", ((bdshort)Xamarin.Forms.Application.Current.Properties["NumerologyInput"]).Date);
            var tabs = Ui.Run(() => Screen.Current.Application.MainPage.Navigation.NavigationStack.OfType<tabPrediction>().Single());
            // The lambdas capture the shared loop variable i. This is correct only because Run and
            // Until execute them before the next iteration; deferred calls would all see 3.
            for (int i = 0; i < 3; i++)
            {
                Ui.Run(() => tabs.CurrentPage = tabs.Children[i]);
                Ui.Until(() => Texts(tabs.Children[i]).Any(t => t.StartsWith("Your number is")), "reading " + i);
            }
            // The title bar's edit icon: another date gives another yearly number.
            var year = Ui.Find<Label>(tabs.Children[2], "lblRes").Text;
            // The edit icon lives in the NavigationPage title view of the tab page, not in any
            // tab's content, so the search starts from GetTitleView.
            Ui.Tap(Icon(NavigationPage.GetTitleView(tabs), "editiconWhite.png"));
            Ui.Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is bdShortInput, "the edit popup");
            var popup = Ui.Run(() => (bdShortInput)PopupNavigation.Instance.PopupStack.Last());
            // The edit popup opens prefilled from the saved input, so only the day has to be
            // retyped.
            Assert.Equal("Ravi Kumar", Ui.Find<Entry>(popup, "entName").Text);
            Ui.Type(popup, "entDD", "23");
            Ui.Tap(popup, "btnSave");
            // Only the day changes from 22 to 23. The wait is on the yearly tab's result differing
            // from the text captured before the edit.
            Ui.Until(() => Ui.Find<Label>(tabs.Children[2], "lblRes").Text != year, "the edited reading");
            Assert.Equal("23", ((bdshort)Xamarin.Forms.Application.Current.Properties["NumerologyInput"]).Date);
        }

        /// <summary>
        /// This matches ImageButtons whose FileImageSource file equals the given string exactly, so
        /// "searchicon" and "searchicon.png" differ. It takes the which-th match in depth-first
        /// order, root first. ElementAt throws if there are fewer matches.
        /// </summary>
        static ImageButton Icon(Element root, string file, int which = 0)
            => Ui.Descendants(root).OfType<ImageButton>().Where(b => (b.Source as FileImageSource)?.File == file).ElementAt(which);

        /// <summary>
        /// ItemsSource is cast to clsresult. Cast throws on a null source, so a cleared list must
        /// leave an empty collection for Assert.Empty to pass.
        /// </summary>
        static (string, string)[] Rows(ListView list) => Ui.Run(() => list.ItemsSource.Cast<clsresult>().Select(r => (r.No, r.Result)).ToArray());

        static HomePage HomeWithInput()
        {
            var home = AppHost.Home();
            // The input is seeded after Home() so the tiles used with this helper open their page
            // directly, with no popup step in the tests.
            Ui.Run(() => Xamarin.Forms.Application.Current.Properties["NumerologyInput"] = new bdshort { Name = "Ravi Kumar", Date = "22", Month = "1", Year = "1990", gender = "0" });
            return home;
        }

        [Fact]
        public void PartnerByNameAndDateGivesVerdicts()
        {
            var home = HomeWithInput();
            Ui.TapText(home, "Partner/Love");
            Ui.Until(() => Screen.Current.TopPage is pgMatchPartnerBynameDate, "the partner page");
            var page = (pgMatchPartnerBynameDate)AppHost.Top;
            // RAVI KUMAR (Chaldean): 2+1+6+1 + 2+6+4+1+2 = 25: 7.
            Assert.Equal("7", Ui.Find<Label>(page, "lblvibrationno").Text);
            var byName = Ui.Find<ListView>(page, "listViewm");
            Ui.Type(page, "EntName", "Asha");
            // Index 0 is the name search. Index 1, used below, is the date-of-birth search,
            // counted in descendant order.
            Ui.Tap(Icon(page, "searchicon", 0));
            // ASHA: 1+3+5+1 = 10: 1, whose friends (1,2,3,9) and foes (6,8) leave out 7.
            Assert.Equal(new[] { ("1", "Neutral") }, Rows(byName));
            Ui.Type(page, "EntName", "Mohan");
            Ui.Tap(Icon(page, "searchicon", 0));
            // MOHAN: 4+7+5+1+5 = 22: 4, whose friends include 7.
            Assert.Equal(("4", "Compatible"), Rows(byName)[1]);
            Ui.Type(page, "EntDD", "3");
            Ui.Type(page, "EntMM", "3");
            Ui.Type(page, "EntYY", "1986");
            Ui.Tap(Icon(page, "searchicon", 1));
            // 3+3+1+9+8+6 = 30: 3, whose friends include 7.
            Assert.Equal(new[] { ("3", "Compatible") }, Rows(Ui.Find<ListView>(page, "listViewmbyDOB")));
            // The first eraser clears the name list only. The date list is not checked afterwards.
            Ui.Tap(Icon(page, "eraser", 0));
            Assert.Empty(Rows(byName));

            Ui.Tap(Icon(page, "editicon"));
            EnterRavi();
            // The date label shows day/month/year without zero padding, so January is "1", not
            // "01".
            Ui.Until(() => Ui.Find<Label>(page, "lblDOB").Text == "22/1/1990", "the edited input");
        }

        [Fact]
        public void HousePhoneAndVehicleNumbersGetVerdicts()
        {
            var home = HomeWithInput();
            Ui.TapText(home, "House,Phone,Vehicle");
            Ui.Until(() => Screen.Current.TopPage is pgMatchPartnerByVehHouseno, "the numbers page");
            var page = (pgMatchPartnerByVehHouseno)AppHost.Top;
            // 22/01/1990: life path 2+2+0+1+1+9+9+0 = 24: 6; birth number 2+2 = 4.
            Assert.Equal(("6", "4"), (Ui.Find<Label>(page, "lblLifepathno").Text, Ui.Find<Label>(page, "lblBNo").Text));
            Ui.Type(page, "entphno", "9811000001");
            Ui.Tap(Icon(page, "searchicon", 0));
            // 9+8+1+1+1 = 20: 2, which lists 4 as unfriendly.
            Assert.Equal(new[] { ("2", "Uncompatible") }, Rows(Ui.Find<ListView>(page, "listViewmbyPhone")));
            Ui.Type(page, "enthouseno", "15");
            Ui.Tap(Icon(page, "searchicon", 1));
            // 1+5 = 6, friendly to 4.
            Assert.Equal(new[] { ("6", "Compatible") }, Rows(Ui.Find<ListView>(page, "listViewmbyHouse")));
            // Only digits count toward the vehicle number, so the letters and spaces add nothing.
            Ui.Type(page, "entcarno", "DL 3C 2");
            Ui.Tap(Icon(page, "searchicon", 2));
            // 3+2 = 5: 4 is among 5's friends: Compatible.
            Assert.Equal(new[] { ("5", "Compatible") }, Rows(Ui.Find<ListView>(page, "listViewmbycarno")));

            Ui.Tap(Icon(page, "editicon"));
            EnterRavi();
            // Re-saving identical data still has to leave the label in the d/m/yyyy form.
            Ui.Until(() => Ui.Find<Label>(page, "lblDOB").Text == "22/1/1990", "the edited input");
        }

        [Fact]
        public void LoShuGridAndMatchingOnANewDeviceShowMissingAndFulfilledNumbers()
        {
            // No numerology input yet: both pages work from the default one, Arun Mehta 1/1/2000.
            var home = AppHost.Home();
            // TapText matches the exact text, so "Lo-Shu" does not hit the "Lo-Shu Matching" tile.
            Ui.TapText(home, "Lo-Shu");
            Ui.Until(() => Screen.Current.TopPage is pgLoshuGrid, "the Lo-Shu grid");
            var grid = (pgLoshuGrid)AppHost.Top;
            Ui.Until(() => Texts(grid).Any(t => t.StartsWith("Missing Numbers")), "the grid filled");
            // 1/1/2000 has 1 and 2: missing 3 to 9.
            Assert.Contains("Missing Numbers 3,4,5,6,7,8,9", Texts(grid));
            // The grid page is popped so that the next tile is tapped on the home page again.
            Ui.Run(() => home.Navigation.PopAsync());

            Ui.TapText(home, "Lo-Shu Matching");
            Ui.Until(() => Screen.Current.TopPage is pgCompatibilityPArtner, "the matching page");
            var match = (pgCompatibilityPArtner)AppHost.Top;
            Ui.Type(match, "EntName1", "Asha");
            Ui.Tap(match, "btnyear1");
            Ui.Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is DateTimePicker.DatePkr, "the date popup");
            var picker = Ui.Run(() => (DateTimePicker.DatePkr)PopupNavigation.Instance.PopupStack.Last());
            var years = Ui.Find<DateTimePicker.Year>(picker, "yearview");
            // The year view starts elsewhere, so its first ImageButton is tapped until a "1987"
            // button exists. The loop has no limit of its own.
            while (!Ui.Descendants(years).OfType<Button>().Any(b => b.Text == "1987"))
                Ui.Tap(Ui.Descendants(years).OfType<ImageButton>().First());
            Ui.TapText(years, "1987");
            Ui.TapText(years, "Ok");
            Ui.Until(() => Ui.Find<Button>(match, "btnyear1").Text == "1987", "the partner's year");
            // Day and month are set straight on the button texts on the UI thread, skipping their
            // pickers. The report is expected to read them from these buttons.
            Ui.Run(() => { Ui.Find<Button>(match, "btnDate1").Text = "3"; Ui.Find<Button>(match, "btnMonth1").Text = "5"; });
            Ui.TapText(match, "Show Report");
            // With no saved input, the first person's name field holds the default name.
            Assert.Equal("Arun Mehta", Ui.Find<Entry>(match, "EntName").Text);
            // 3/5/1987 has 1, 3, 5, 7, 8, 9: it fulfils 3, 5, 7, 8 and 9 of the first person's missing numbers.
            Ui.Until(() => Texts(match).Contains("No Fulfilled by Partner Asha: 3,5,7,8,9"), "what the partner fulfils");
            // Arun Mehta has the 2 that Asha lacks.
            Assert.Contains("No Fulfilled by Partner Arun Mehta: 2", Texts(match));
            // One grid is drawn for each person.
            Assert.Equal(2, Ui.Descendants(match).OfType<Loshugrid>().Count());
        }
    }
}
