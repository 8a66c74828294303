/*
 * Opens the muhurta pages from home-page tiles and checks the dates and festivals they list. Open
 * taps a tile, waits until a page of the requested type is on top, and returns AppHost.Top cast to
 * that type. Texts here keeps only visible Labels, so hidden rows or a hidden no-result label
 * cannot satisfy an assertion. The last test sets network access to none and checks that a tile
 * raises an alert and leaves the home page on top.
 */
using System;
using System.Linq;
using birthData.Models;
using birthData.Pages;
using birthData.Pages.Muhurta;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace birthData.Tests
{
    /// <summary>Muhurta: Amrit Siddhi and Vish yoga, Sarvartha Siddhi yoga and the Hindu festivals, for a month or year at a place.</summary>
    public class MuhurtaTests
    {
        static string[] Texts(Element root) => Ui.Descendants(root).OfType<Label>().Where(l => l.IsVisible).Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t)).ToArray();

        static T Open<T>(HomePage home, string tile) where T : Page
        {
            Ui.Tap(Ui.Find<Label>(home, tile));
            Ui.Until(() => Screen.Current.TopPage is T, typeof(T).Name);
            return (T)AppHost.Top;
        }

        [Fact]
        public void AmritSiddhiShowsBothYogasOfTheMonthAndTheNextMonthOnNext()
        {
            var home = AppHost.Home();
            var page = Open<pgAmratSiddhiYog>(home, "lblamratsiddhi");
            // This is the place shown on the button before any search has been made.
            Assert.Equal("New Delhi,New Delhi,India", Ui.Find<Button>(page, "btnSearchPlace").Text);
            // The date picker is set inside Ui.Run to the first of a month, and Generate then
            // lists that month. Rows are compared whole, including the time and the weekday.
            Ui.Run(() => Ui.Find<DatePicker>(page, "datePick").Date = new DateTime(2024, 8, 1));
            Ui.Tap(page, "btnGenerate");
            // Wednesday with Anuradha (Amrit Siddhi); Wednesday with a tritiya (Vish).
            Ui.Until(() => Texts(page).Contains("07 August 2024 05:46:20 Wednesday"), "the yogas");
            var texts = Texts(page);
            Assert.Contains("Amrit Siddhi", texts);
            Assert.Contains("14 August 2024 05:50:11 Wednesday", texts);
            Assert.Contains("07 August 2024 05:46:20 Wednesday", texts);
            // Next must replace the list, so no row may still mention the earlier month.
            Ui.Tap(page, "btnNext");
            Ui.Until(() => Texts(page).Any(t => t.Contains("September 2024")), "the next month's yogas");
            Assert.DoesNotContain(Texts(page), t => t.Contains("August 2024"));
        }

        [Fact]
        public void SarvarthSiddhiForASearchedPlace()
        {
            var home = AppHost.Home();
            var page = Open<pgSarvarthSiddhiYog>(home, "lblsarvarthsiddhi");
            Ui.Tap(page, "btnSearchPlace");
            Ui.Until(() => Screen.Current.TopPage is searchplace place && ((ListView)place.FindByName("lstPlaces")).ItemsSource != null, "the place list");
            var places = Ui.Find<ListView>(AppHost.Top, "lstPlaces");
            Ui.TapRow(places, places.ItemsSource.Cast<placeList>().First(p => p.placename == "Mumbai"));
            Ui.Until(() => Screen.Current.TopPage == page && Ui.Find<Button>(page, "btnSearchPlace").Text.StartsWith("Mumbai"), "the chosen place");
            Ui.Run(() => Ui.Find<DatePicker>(page, "datePick").Date = new DateTime(2024, 8, 1));
            // The assertion follows Generate with no wait, so the results must already be present
            // when the tap returns.
            Ui.Tap(page, "btnGenerate");
            // Sunday 4 Aug 2024 with Pushya, from sunrise at Mumbai.
            Assert.Contains(Texts(page), t => t.StartsWith("04 August 2024 06:") && t.EndsWith("Sunday"));
            Assert.False(Ui.Find<Label>(page, "lblNoResult").IsVisible);
        }

        [Fact]
        public void HinduFestivalsOfTheYearAndTheNext()
        {
            var home = AppHost.Home();
            var page = Open<PageHinduParv>(home, "lblHinduParv");
            Ui.Until(() => Texts(page).Contains("Diwali"), "the festivals");
            // Previous or Next is tapped, depending on the current value, until the year label
            // reads 2026, whatever year the page opens on.
            while (Ui.Find<Label>(page, "lblYear").Text != "2026")
                Ui.TapText(page, int.Parse(Ui.Find<Label>(page, "lblYear").Text) > 2026 ? "Previous" : "Next");
            var texts = Texts(page);
            // Each festival's date is the label right after its name, in day-month-year form.
            Assert.Equal("09-11-2026", texts[Array.IndexOf(texts, "Diwali") + 1]);
            Assert.Equal("15-01-2026", texts[Array.IndexOf(texts, "Makar Sankranti") + 1]);
            Ui.TapText(page, "Next");
            Ui.Until(() => Texts(page).Contains("2027"), "the next year");
            texts = Texts(page);
            Assert.EndsWith("-2027", texts[Array.IndexOf(texts, "Diwali") + 1]);
        }

        [Fact]
        public void MuhurtaTilesNeedTheInternet()
        {
            var home = AppHost.Home();
            // NetworkAccess is set to None and a clsConnectivity is created inside Ui.Run before
            // the tile is tapped. The tap must then raise the alert and leave the home page on
            // top.
            Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.None;
            Ui.Run(() => new clsConnectivity());
            Ui.Tap(Ui.Find<Label>(home, "lblsarvarthsiddhi"));
            Ui.Until(() => AppHost.Alerts().Any(a => a.Message == "Internet Required"), "the alert");
            Assert.Same(home, AppHost.Top);
        }
    }
}
