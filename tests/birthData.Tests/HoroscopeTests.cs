/*
 * Drives the horoscope screens end to end through the shared Ui and AppHost helpers. Horoscope
 * enters a birth record through the home tile's popup and returns the pushed carousel page, and
 * each test then checks what the pages computed by reading their Label texts through Texts. The
 * carousel is moved by setting the pkrPage picker's SelectedIndex inside Ui.Run, while the
 * title-view arrows, the edit icon and the toolbar items are activated as a user would.
 * DashaTable, OpenSearch and Column wrap the dasha table, so the dasha tests can drill down, step
 * and search and then compare its nine-row columns. Popups are read off the top of
 * PopupNavigation's stack, and the cast happens only after a wait confirms that the expected type
 * is there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using birthData.AstroClasses;
using birthData.ContentViews;
using birthData.Gen_Classes;
using birthData.Models;
using birthData.Pages;
using birthData.Pages.DashaPages;
using birthData.Popups;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace birthData.Tests
{
    /// <summary>The horoscope carousel and its pages, kundli, dasha, quick kundli and sharing.</summary>
    public class HoroscopeTests
    {
        /// <summary>The horoscope of 15 Aug 1990, 10:30 (or another date and time), New Delhi, entered through the horoscope tile.</summary>
        static horoscopePage Horoscope(string date = "15", string month = "8", string hour = "10", string minutes = "30")
        {
            // Each call starts from the home page, and the horoscope tile opens the birth-data
            // popup before any horoscope page exists.
            var home = AppHost.Home();
            Ui.Tap(Ui.Find<Label>(home, "lblhoro"));
            // The cast on the next line needs a PopupBD on top of the stack, so this condition
            // must hold first; casting any other top entry would throw.
            Ui.Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is PopupBD, "the birth-data popup");
            var popup = Ui.Run(() => (PopupBD)PopupNavigation.Instance.PopupStack.Last());
            Ui.Type(popup, "entName", "Meera");
            // The year and seconds are fixed and only day, month, hour and minutes come from the
            // caller, which lets the Sudarshan chakra test move the birth to another day and hour.
            foreach (var (field, value) in new[] { ("entDate", date), ("entMonth", month), ("entYear", "1990"), ("entHour", hour), ("entMinutes", minutes), ("entSeconds", "0") })
                Ui.Type(popup, field, value);
            // After OK the horoscope page is expected to be pushed, and Pushed hands it back typed
            // as horoscopePage.
            Ui.Tap(popup, "btnOk");
            return AppHost.Pushed<horoscopePage>();
        }

        /// <summary>
        /// Texts flattens every non-empty Label text under a root, so a plain Contains check needs
        /// a label whose whole text is equal; partial matches use StartsWith or Any instead.
        /// </summary>
        static IEnumerable<string> Texts(Element root) => Ui.Descendants(root).OfType<Label>().Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t));

        [Fact]
        public void CarouselShowsEveryPageComputedFromTheBirthData()
        {
            var horoscope = Horoscope();
            var picker = Ui.Find<Picker>(horoscope, "pkrPage");
            // There are ten pages. The loop below selects indices 0 to 9 and looks up one
            // predicate per page type in expected, so adding a page needs both a picker entry and
            // a predicate.
            Assert.Equal(10, picker.Items.Count);
            // What each page shows for this birth: Virgo rising, Moon in Taurus (Rohini), a waning tithi.
            var expected = new Dictionary<Type, Func<string[], bool>>
            {
                [typeof(kund)] = t => t.Contains("Virgo") && t.Contains("Rohini-3"),
                [typeof(pgBasicDetails)] = t => t.Contains("Meera") && t.Contains("Lagna: Virgo") && t.Contains("Nakshatra: Rohini"),
                [typeof(PanchangDetails)] = t => t.Contains("Rohini") && t.Any(x => x.StartsWith("Krishna")),
                [typeof(pgAvkahda)] = t => t.Contains("Janma") && t.Contains("Serpent"),
                [typeof(Aspects)] = t => t.Contains("Conj") && t.Contains("Opp"),
                [typeof(Maitri)] = t => t.Contains("Mitra") && t.Contains("Shatru"),
                [typeof(pgDasha)] = t => t.Contains("Pratyantar Dasha") && t.Contains("Ju"),
                [typeof(pgAntarDasha)] = t => t.Contains("Ju") && t.Contains("Sa") && t.Contains("Me"),
                [typeof(pgSudarshanChakra)] = t => t.Contains("As") && t.Contains("Mo"),
                [typeof(pgYoginiDasha)] = t => t.Any(x => x.StartsWith("Period:")),
            };
            // shown keeps each page's texts as first seen, and is the baseline that the edit
            // section compares against to show that pages were recomputed.
            var shown = new Dictionary<Type, string[]>();
            for (int i = 0; i < 10; i++)
            {
                // Selecting through the picker is what changes CurrentPage. The predicate is
                // looked up by the page's runtime type, so a type missing from expected throws
                // KeyNotFoundException.
                Ui.Run(() => picker.SelectedIndex = i);
                var page = Ui.Run(() => horoscope.CurrentPage);
                // The check sits in an Until condition rather than a single assertion, and the
                // baseline is read only once the predicate holds, so it records finished values.
                Ui.Until(() => expected[page.GetType()](Texts(page).ToArray()), "the values of " + page.GetType().Name);
                shown[page.GetType()] = Texts(page).ToArray();
            }

            // The title-view ImageButtons are taken in order. The assertions show that index 0
            // steps back and index 1 steps forward, and the edit icon is picked out separately by
            // its image file.
            var arrows = Ui.Descendants(NavigationPage.GetTitleView(horoscope)).OfType<ImageButton>().ToList();
            // Starting from the last page, index 9, the first arrow steps back to 8, the Sudarshan
            // chakra page, and the second arrow returns to 9, the Yogini dasha page.
            Ui.Tap(arrows[0]);
            Assert.Equal(8, picker.SelectedIndex);
            Assert.IsType<pgSudarshanChakra>(Ui.Run(() => horoscope.CurrentPage));
            Ui.Tap(arrows[1]);
            Assert.IsType<pgYoginiDasha>(Ui.Run(() => horoscope.CurrentPage));

            // An edit on the antar dasha page reloads that page.
            Ui.Run(() => picker.SelectedIndex = 7);
            // The edit icon opens the same PopupBD, and only the year is retyped, so the day,
            // month and time stay as they were.
            Ui.Tap(arrows.Single(b => (b.Source as FileImageSource)?.File == "editiconWhite.png"));
            Ui.Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is PopupBD, "the edit popup");
            var popup = Ui.Run(() => (PopupBD)PopupNavigation.Instance.PopupStack.Last());
            Ui.Type(popup, "entYear", "1991");
            Ui.Tap(popup, "btnOk");
            // Index 7 was on screen during the edit, so its texts must come to differ from the
            // baseline. Index 1 must then show the new year in its full date-and-time label.
            Ui.Until(() => !Texts(horoscope.CurrentPage).SequenceEqual(shown[typeof(pgAntarDasha)]), "the reloaded page");
            Ui.Run(() => picker.SelectedIndex = 1);
            Ui.Until(() => Texts(horoscope.CurrentPage).Contains("15 August 1991 10:30:00"), "the new birth's details");
            // Avakhada, Sudarshan chakra and Yogini dasha, seen before the edit, show the new birth, each once.
            foreach (var i in new[] { 3, 8, 9 })
            {
                Ui.Run(() => picker.SelectedIndex = i);
                var page = Ui.Run(() => horoscope.CurrentPage);
                // The same number of labels but different texts means each page was rebuilt with
                // the new birth, and not given a second set of rows next to the old one.
                Ui.Until(() => Texts(page).Count() == shown[page.GetType()].Length && !Texts(page).SequenceEqual(shown[page.GetType()]), "the new birth on " + page.GetType().Name);
            }
        }

        /// <summary>The dasha table of the carousel's page at that index (6 Vimshottari dasha, 7 antar dasha).</summary>
        static DashaView DashaTable(horoscopePage horoscope, int index)
        {
            // The Until condition guarantees that the scroll view's Content is a DashaView before
            // the cast on the return line reads it a second time.
            Ui.Run(() => Ui.Find<Picker>(horoscope, "pkrPage").SelectedIndex = index);
            var page = Ui.Run(() => horoscope.CurrentPage);
            Ui.Until(() => Ui.Find<ScrollView>(page, "scroll").Content is DashaView, "the dasha table");
            return (DashaView)Ui.Find<ScrollView>(page, "scroll").Content;
        }

        /// <summary>The search popup, opened through the table's search icon.</summary>
        static popupDashaSearch OpenSearch(DashaView view)
        {
            // Single requires exactly one ImageButton in the table that uses the search icon file,
            // and fails if there is none or more than one.
            Ui.Tap(Ui.Descendants(view).OfType<ImageButton>().Single(b => (b.Source as FileImageSource)?.File == "searchicon.png"));
            Ui.Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is popupDashaSearch, "the search popup");
            return Ui.Run(() => (popupDashaSearch)PopupNavigation.Instance.PopupStack.Last());
        }

        /// <summary>
        /// Reads the nine labels named lbl plus the prefix plus 1 to 9 through Ui.Field, top row
        /// first. For example, prefix AD reads lblAD1 to lblAD9.
        /// </summary>
        static string[] Column(DashaView view, string prefix) => Enumerable.Range(1, 9).Select(i => Ui.Field<Label>(view, "lbl" + prefix + i).Text).ToArray();

        [Fact]
        public void KundliDrawsEachChartStyleShowsSignificatorsAndRotates()
        {
            var horoscope = Horoscope();
            // The carousel opens on its first page, the kundli, and the Until that follows waits
            // for the planet table to show its values.
            var kundli = Assert.IsType<kund>(Ui.Run(() => horoscope.CurrentPage));
            Ui.Until(() => Texts(kundli).Contains("Rohini-3"), "the planet table");
            var chart = Ui.Descendants(kundli).OfType<NorthChart1>().Single();
            var table = Ui.Descendants(kundli).OfType<PlanetPositions>().Single();
            // This is house 1's sign before any rotation, and it is the value the rotation below
            // is checked against.
            Assert.Equal(5, chart.SignOfHouse(1));

            // Checking chkboxSign makes the planet table show significators, which appear as label
            // texts beginning with +.
            Ui.Run(() => Ui.Find<CheckBox>(table, "chkboxSign").IsChecked = true);
            Ui.Until(() => Texts(table).Any(t => t.StartsWith("+")), "the significators");
            var house4 = Ui.Descendants(chart).OfType<StackLayout>().Single(s => s.ClassId == "4");
            // Tapping house 4 sets rotate to 3 on both the chart and the table, one less than the
            // house tapped, and house 1 then reports sign 8, three on from 5.
            Ui.Tap(house4);
            Assert.Equal(3, chart.rotate);
            Assert.Equal(8, chart.SignOfHouse(1));
            Assert.Equal(3, table.rotate);

            // ChartStyle is a static setting, so it stays set for later tests in the same process.
            // setPage is called after each change so the kundli page is rebuilt with a SouthChart,
            // then with a BanglaChart.
            Models.clsAppSettings.ChartStyle = Models.chartstyle.South;
            Ui.Run(() => horoscope.setPage());
            Ui.Until(() => Ui.Descendants(kundli).OfType<SouthChart>().Any(), "the South chart");
            Models.clsAppSettings.ChartStyle = Models.chartstyle.Bangla;
            Ui.Run(() => horoscope.setPage());
            Ui.Until(() => Ui.Descendants(kundli).OfType<BanglaChart>().Any(), "the Bangla chart");
        }

        [Fact]
        public void DashaDrillsDownStepsAndSearchesByPlanets()
        {
            var horoscope = Horoscope();
            var view = DashaTable(horoscope, 6);

            // Tapping the MD header brings the table back to the mahadasha list: nine lords in
            // cyclic order, starting with Mo for this birth.
            Ui.Tap(Ui.Field<Label>(view, "lblHMD"));
            Assert.Equal(new[] { "Mo", "Ma", "Ra", "Ju", "Sa", "Me", "Ke", "Ve", "Su" }, Column(view, "MD"));
            // Opening row 4 (Ju) lists its antar dashas, which start at Ju and continue the same
            // cycle, and every MD cell now repeats Ju.
            Ui.Tap(Ui.Field<Label>(view, "lblMD4"));
            Assert.Equal(new[] { "Ju", "Sa", "Me", "Ke", "Ve", "Su", "Mo", "Ma", "Ra" }, Column(view, "AD"));
            Assert.All(Column(view, "MD"), p => Assert.Equal("Ju", p));
            // Row 2 of that list (Sa) opens pratyantar dashas that begin with Sa. btnNext moves to
            // the next antar, Me, and btnPrevious moves back to Sa, as PD row 1 shows.
            Ui.Tap(Ui.Field<Label>(view, "lblAD2"));
            Assert.Equal(new[] { "Sa", "Me", "Ke", "Ve", "Su", "Mo", "Ma", "Ra", "Ju" }, Column(view, "PD"));
            Ui.Tap(Ui.Field<ImageButton>(view, "btnNext"));
            Assert.Equal("Me", Column(view, "PD")[0]);
            Ui.Tap(Ui.Field<ImageButton>(view, "btnPrevious"));
            Assert.Equal("Sa", Column(view, "PD")[0]);

            // With the Dasha option and Venus and Mars chosen, the search must land in a Venus
            // mahadasha, so both MD and AD row 1 read Ve.
            var search = OpenSearch(view);
            Ui.Run(() =>
            {
                Ui.Find<RadioButton>(search, "rbtnDasha").IsChecked = true;
                Ui.Find<Picker>(search, "pkrDs1").SelectedItem = "Venus";
                Ui.Find<Picker>(search, "pkrDs2").SelectedItem = "Mars";
            });
            Ui.TapText(search, "Search");
            Ui.Until(() => Column(view, "AD")[0] == "Ve" && Column(view, "MD")[0] == "Ve", "the Venus periods");
        }

        [Fact]
        public void DashaSearchChecksTheDateAndFindsNothingBeforeTheBirth()
        {
            var horoscope = Horoscope();
            var view = DashaTable(horoscope, 7);
            var search = OpenSearch(view);
            var dateview = Ui.Find<DateTimePicker.Date>(search, "dateview");
            var monthview = Ui.Find<DateTimePicker.Month>(search, "Monthview");
            var yearview = Ui.Find<DateTimePicker.Year>(search, "yearview");
            // invalid counts the Invalid Date alerts raised so far, so each step can check whether
            // exactly one more appeared.
            int invalid() => AppHost.Alerts().Count(a => a.Message == "Invalid Date");

            // 29 February 2024, then the year 2023 chosen alone: the date is refused.
            Ui.Tap(search, "btnyear");
            Ui.TapText(yearview, "2024");
            Ui.Tap(search, "btnDate");
            Ui.TapText(dateview, "29");
            Ui.TapText(monthview, "FEB");
            Ui.Until(() => yearview.IsVisible, "the year picker");
            Assert.Equal(0, invalid());
            Ui.TapText(yearview, "2023");
            Ui.Until(() => invalid() == 1 && dateview.IsVisible, "the invalid-date alert");

            // 1 January 1960, before the birth: searched twice, the table stays as it was.
            var antar = Column(view, "AD");
            Ui.TapText(dateview, "1");
            Ui.TapText(monthview, "JAN");
            Ui.Until(() => yearview.IsVisible, "the year picker");
            // The year picker's first ImageButton is tapped repeatedly until a 1960 button is
            // among its children.
            while (!Ui.Descendants(yearview).OfType<Button>().Any(b => b.Text == "1960"))
                Ui.Tap(Ui.Descendants(yearview).OfType<ImageButton>().First());
            Ui.TapText(yearview, "1960");
            // Search is tapped twice. The popup must then close, no crash may be recorded, and the
            // antar column must equal the saved one.
            Ui.TapText(search, "Search");
            Ui.TapText(search, "Search");
            Ui.Until(() => PopupNavigation.Instance.PopupStack.Count == 0, "the popup closed");
            Ui.Run(() => { });
            Assert.Empty(AppHost.Crashes());
            Assert.Equal(antar, Column(view, "AD"));

            // Down to the sookshma periods, then 1 January 2000: its sookshma periods begin with its pratyantar's planet.
            Ui.Tap(Ui.Field<Label>(view, "lblAD2"));
            Ui.Tap(Ui.Field<Label>(view, "lblPD1"));
            search = OpenSearch(view);
            Ui.Tap(search, "btnyear");
            Ui.TapText(Ui.Find<DateTimePicker.Year>(search, "yearview"), "2000");
            Ui.TapText(search, "Search");
            Ui.Until(() => PopupNavigation.Instance.PopupStack.Count == 0 && !string.IsNullOrEmpty(Column(view, "SD")[0]), "the sookshma periods of 2000");
            Assert.Equal(Column(view, "PD")[0], Column(view, "SD")[0]);
        }

        [Fact]
        public void SudarshanChakraKeepsTheAscendantInItsSignAndFitsItsGrid()
        {
            // Born at sunrise: the ascendant lies in the Sun's sign, the first box of the Sun's ring.
            var horoscope = Horoscope("1", "1", "7", "30");
            // Shown on its own, the page appears before its first layout, as on the device.
            var page = Ui.Run(() => new pgSudarshanChakra());
            // The page is pushed directly instead of through the carousel. flxM1 must fill its
            // rings, and flxS1 must hold a label with StyleId 0, the box the ascendant is expected
            // in.
            Ui.Run(() => horoscope.Navigation.PushAsync(page));
            Ui.Until(() => Texts(Ui.Find<FlexLayout>(page, "flxM1")).Any(), "the rings");
            Assert.Contains(Ui.Descendants(Ui.Find<FlexLayout>(page, "flxS1")).OfType<Label>(), l => l.StyleId == "0");

            // Once laid out, the diagonals (and the chart) take the grid's size.
            var grid = Ui.Find<Grid>(page, "SunchartGrid");
            var line = Ui.Find<Xamarin.Forms.Shapes.Line>(page, "line1");
            Assert.True(grid.Width > 0);
            // line1's end point must equal the grid's width and height, read inside Ui.Run. The
            // Width > 0 check first rules out two zero sizes passing as equal.
            Assert.Equal((grid.Width, grid.Height), Ui.Run(() => (line.X2, line.Y2)));
        }

        [Fact]
        public void QuickKundliStepsTheBirthTimeAndRecomputes()
        {
            var horoscope = Horoscope();
            Ui.Run(() => Ui.Find<Picker>(horoscope, "pkrPage").SelectedIndex = 4);
            Ui.Tap(Ui.Descendants(Ui.Run(() => horoscope.CurrentPage)).OfType<QuickShow>().Single(), "imgicon");
            Ui.Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is popQuickKundli, "the quick kundli");
            var quick = Ui.Run(() => (popQuickKundli)PopupNavigation.Instance.PopupStack.Last());
            Assert.StartsWith("Meera 15/8/1990 10:30:0", Ui.Find<Label>(quick, "lblname").Text);
            // pp[2] is read from the static clsAstroCalc before the step, so it can be compared
            // afterwards.
            double moon = clsAstroCalc.pp[2];

            // The + button with ClassId 1 moves the birth forward one day. The wait needs both a
            // changed pp[2] and the name label showing the next day, and currentBirthdta.Date must
            // then be 16.
            Ui.Tap(Ui.Descendants(quick).OfType<Button>().First(b => b.ClassId == "1" && b.Text == "+"));
            Ui.Until(() => clsAstroCalc.pp[2] != moon && Ui.Find<Label>(quick, "lblname").Text.StartsWith("Meera 16/8/1990"), "the next day's chart");
            Assert.Equal("16", clsAstroCalc.currentBirthdta.Date);
            // Over that one day, pp[2] must grow by between 11 and 16.
            Assert.InRange(clsAstroCalc.pp[2] - moon, 11, 16);
        }

        [Fact]
        public void ShareSendsTheChartImageAndTheDailyTextWithTheSavedHeader()
        {
            var horoscope = Horoscope();
            // The header settings are saved through their own page pushed onto the main
            // navigation. Saving must leave the horoscope page on top of the stack again.
            var settings = Ui.Run(() => new birthData_Lordenex.Pages.pgHeaderFooterStng());
            Ui.Run(() => Screen.Current.Application.MainPage.Navigation.PushAsync(settings));
            Ui.Run(() => Ui.Find<CheckBox>(settings, "cbHeader").IsChecked = true);
            Ui.Type(settings, "entryHLine2", " - Pandit Ram Lal");
            Ui.Tap(settings, "btnSave");
            Ui.Until(() => Screen.Current.Application.MainPage.Navigation.NavigationStack.Last() == horoscope, "the settings saved");
            // before counts the share requests made so far, so only requests made after this point
            // are checked.
            int before = Share.Requests.Count;

            Ui.Run(() => Ui.Find<Picker>(horoscope, "pkrPage").SelectedIndex = 1);
            // Toolbar items are activated through IMenuItemController rather than tapped. On page
            // index 1, Share must add a file request, and the file's first two bytes are compared.
            Ui.Run(() => ((IMenuItemController)horoscope.ToolbarItems.Single(t => t.Text == "Share")).Activate());
            Ui.Until(() => Share.Requests.Count > before, "the chart image");
            var image = Assert.IsType<ShareFileRequest>(Share.Requests.Last());
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, System.IO.File.ReadAllBytes(image.File.FullPath).Take(2));

            // The Daily Panchang item shares plain text. The saved header line must appear in the
            // text's first line, and PlainHttp must have recorded nothing.
            Ui.Run(() => ((IMenuItemController)horoscope.ToolbarItems.Single(t => t.Text.StartsWith("Daily Panchang"))).Activate());
            Ui.Until(() => Share.Requests.Last() is ShareTextRequest, "the daily text");
            string text = ((ShareTextRequest)Share.Requests.Last()).Text;
            Assert.Contains(" - Pandit Ram Lal", text.Split('\n')[0]);
            Assert.Contains("Rohini", text);
            Assert.Empty(AppHost.PlainHttp());
        }
    }
}
