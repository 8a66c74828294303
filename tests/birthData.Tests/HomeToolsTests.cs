/*
 * Checks the home page's tool pages once a chart is in place. HomeWithChart enters a chart through
 * the SPS tile, reaches the SPS kundli and pops back, leaving the chart in clsAstroCalc's static
 * fields for the pages opened next. Open passes a tile's text to Ui.TapText and returns the top
 * page once it is a T. Texts collects the non-empty Label texts among an element's descendants, so
 * the values a page shows can be searched. The Essentials compass heading is set for the Vastu
 * pages and put back to zero afterwards.
 */
using System;
using System.Linq;
using birthData.AstroClasses;
using birthData.ContentViews;
using birthData.Models;
using birthData.Pages;
using birthData.Popups;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace birthData.Tests
{
    /// <summary>The home page's tools: SPS, transit, hora, daily lagna, western chart, settings, Vastu, remedies.</summary>
    public class HomeToolsTests
    {
        /// <summary>The home page, and the chart of 15 Aug 1990, 10:30, New Delhi entered through the SPS tile.</summary>
        static HomePage HomeWithChart()
        {
            var home = AppHost.Home();
            Ui.Tap(Ui.Find<Label>(home, "lblsps"));
            Ui.Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is PopupBD, "the birth-data popup");
            var popup = Ui.Run(() => (PopupBD)PopupNavigation.Instance.PopupStack.Last());
            foreach (var (field, value) in new[] { ("entDate", "15"), ("entMonth", "8"), ("entYear", "1990"), ("entHour", "10"), ("entMinutes", "30"), ("entSeconds", "0") })
                Ui.Type(popup, field, value);
            Ui.Tap(popup, "btnOk");
            // The kund is matched by its SPS title because Show on the birth-data form can also
            // open a kund.
            Ui.Until(() => Screen.Current.TopPage is kund k && k.Title == "SPS", "the SPS kundli");
            // Popping to the root leaves the computed chart in the static clsAstroCalc fields for
            // the tools opened later.
            Ui.Run(() => home.Navigation.PopToRootAsync());
            Ui.Until(() => Screen.Current.TopPage == home, "the home page again");
            return home;
        }

        static T Open<T>(HomePage home, string tile) where T : Page
        {
            Ui.TapText(home, tile);
            Ui.Until(() => Screen.Current.TopPage is T, "the page of " + tile);
            return (T)AppHost.Top;
        }

        /// <summary>
        /// Null and empty texts are dropped, so counts and First calls look only at values that are
        /// shown.
        /// </summary>
        static string[] Texts(Element root) => Ui.Descendants(root).OfType<Label>().Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t)).ToArray();

        [Fact]
        public void TransitWesternHoraAndDailyLagnaShowTheirValues()
        {
            var home = HomeWithChart();

            var transit = Open<TransitPage>(home, "Transit on Lagna");
            Ui.Until(() => Ui.Descendants(transit).OfType<NorthChart1>().Any(), "the transit chart");
            // For the chart from HomeWithChart, the transit chart's first house holds sign 5.
            Assert.Equal(5, Ui.Run(() => Ui.Descendants(transit).OfType<NorthChart1>().Single().SignOfHouse(1)));
            Ui.Run(() => home.Navigation.PopAsync());

            var western = Open<Test.Testpage>(home, "Western Chart");
            var wheel = Ui.Descendants(western).OfType<westernChart>().Single();
            // Laid out as the screen does, the planets that share a sign sit side by side at its place, inside the wheel.
            Ui.Run(() => wheel.Layout(new Rectangle(0, 0, 350, 350)));
            // Only groups holding more than one planet are checked, and this chart must have at
            // least one.
            var shared = Ui.Descendants(wheel).OfType<FlexLayout>().Where(f => f.Children.Count > 1).ToList();
            Assert.NotEmpty(shared);
            // For each planet in a shared group, the group's position plus the planet's offset
            // inside it must equal the left and top margin given to the group.
            Assert.All(shared, f => Assert.All(f.Children, p => Assert.Equal((f.Margin.Left, f.Margin.Top), Ui.Run(() => (f.X + p.X, f.Y + p.Y)))));
            Ui.Run(() => home.Navigation.PopAsync());

            var hora = Open<birthData_Lordenex.Pages.pageHora>(home, "Hora");
            Ui.Run(() => Ui.Find<DatePicker>(hora, "dpkrDate").Date = new DateTime(2026, 12, 13));
            Ui.TapText(hora, "Show");
            // Exactly 24 texts containing a colon are the hora times of the chosen day.
            Ui.Until(() => Texts(hora).Count(t => t.Contains(":")) == 24, "the 24 horas");
            // 13 Dec 2026 is a Sunday: its first hora is the Sun's.
            Assert.Equal("Sun", Texts(hora).First(t => clsAstroCalc.getPlanetNames().Contains(t)));
            Ui.Run(() => home.Navigation.PopAsync());

            var lagna = Open<pgDailyLagnaRashi>(home, "Daily Lagna");
            Ui.TapText(lagna, "Show");
            // At least 12 texts with a dash are the day's lagna ranges, and one of them begins at
            // 00:00.
            Ui.Until(() => Texts(lagna).Count(t => t.Contains(" - ")) >= 12, "the lagnas of the day");
            Assert.Contains(Texts(lagna), t => t.StartsWith("00:00 - "));
        }

        /// <summary>
        /// Index 1 of both pickers and the switch are saved; the home labels turn Hindi and
        /// AppSettings holds chartStyle 1. The style is then reset in memory only, and the home
        /// page's next appearance must load South back from the preference.
        /// </summary>
        [Fact]
        public void SettingsChangeTheChartStyleAndLanguageAndAreKept()
        {
            var home = HomeWithChart();
            var page = Open<settings>(home, "Settings");
            Ui.Run(() =>
            {
                Ui.Find<Picker>(page, "pkrChartStyle").SelectedIndex = 1;
                Ui.Find<Picker>(page, "pkrLanguage").SelectedIndex = 1;
                Ui.Find<Switch>(page, "swUraNepPlu").IsToggled = true;
            });
            Ui.Tap(page, "btnSave");
            Ui.Until(() => Screen.Current.TopPage == home && Ui.Find<Label>(home, "lblhoro").Text == "Horoscope (Hindi)", "the home page in Hindi");
            Assert.Contains("\"chartStyle\":1", Preferences.Get("AppSettings", ""));

            // Changing only the static value shows that the reappearance reads the setting back
            // from AppSettings.
            clsAppSettings.ChartStyle = chartstyle.North;
            Ui.Run(() => { home.SendDisappearing(); home.SendAppearing(); });
            Ui.Until(() => clsAppSettings.ChartStyle == chartstyle.South, "the saved settings applied");
            // The SPS tile is tapped by its current text, which is now in Hindi.
            Ui.TapText(home, Ui.Find<Label>(home, "lblsps").Text);
            Ui.Until(() => Screen.Current.TopPage is kund k && Ui.Descendants(k).OfType<SouthChart>().Any() && Ui.Descendants(k).OfType<PlanetPositions>().Any(), "the South SPS chart");
            // With the switch on, getpp over the chart's positions with true gives 13 entries.
            Assert.Equal(13, new clsAstroCalc().getpp(clsAstroCalc.pp, true).Count);
        }

        [Fact]
        public void VastuCompassPlotAndRemedies()
        {
            var home = HomeWithChart();
            // Compass.Heading is static, so the finally block puts it back to 0 even if an
            // assertion fails.
            Xamarin.Essentials.Compass.Heading = 100;
            try
            {
                var compass = Open<Pages.Compass>(home, "Vastu Compass");
                Ui.Until(() => Texts(compass).Contains("East"), "the heading's direction");
                // A heading of 100 is shown as 100° and read as East.
                Assert.Contains("100°", Texts(compass));
                Ui.Run(() => home.Navigation.PopAsync());

                var plot = Open<CompassPlot>(home, "Vastu Plot");
                Ui.Until(() => Texts(plot).Contains("Top of the plot faces East"), "the plot");
                Assert.Contains("Brahmasthan", Texts(plot));
                Ui.Run(() => home.Navigation.PopAsync());
            }
            finally
            {
                Xamarin.Essentials.Compass.Heading = 0;
            }

            var remedies = Open<RemediesCategory>(home, "Remedies");
            var list = Ui.Find<ListView>(remedies, "lstPlanets");
            // The Sun row is tapped by its item, and its remedies are found by the text rising
            // Sun.
            Ui.TapRow(list, "Sun");
            Ui.Until(() => Texts(remedies).Any(t => t.Contains("rising Sun")), "the Sun's remedies");
        }
    }
}
