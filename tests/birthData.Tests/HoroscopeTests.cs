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
        /// <summary>The horoscope of 15 Aug 1990, 10:30, New Delhi, entered through the horoscope tile.</summary>
        static horoscopePage Horoscope()
        {
            AppHost.Init();
            var home = new HomePage();
            AppHost.Load(new Xamarin.Forms.Application { MainPage = new NavigationPage(home) });
            Ui.Tap(Ui.Find<Label>(home, "lblhoro"));
            Ui.Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is PopupBD, "the birth-data popup");
            var popup = (PopupBD)PopupNavigation.Instance.PopupStack.Last();
            Ui.Type(popup, "entName", "Meera");
            foreach (var (field, value) in new[] { ("entDate", "15"), ("entMonth", "8"), ("entYear", "1990"), ("entHour", "10"), ("entMinutes", "30"), ("entSeconds", "0") })
                Ui.Type(popup, field, value);
            Ui.Tap(popup, "btnOk");
            Ui.Until(() => Screen.Current.Application.MainPage.Navigation.NavigationStack.LastOrDefault() is horoscopePage, "the horoscope");
            return (horoscopePage)Screen.Current.Application.MainPage.Navigation.NavigationStack.Last();
        }

        static IEnumerable<string> Texts(Element root) => Ui.Descendants(root).OfType<Label>().Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t));

        [Fact]
        public void CarouselShowsEveryPageComputedFromTheBirthData()
        {
            var horoscope = Horoscope();
            var picker = Ui.Find<Picker>(horoscope, "pkrPage");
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
            for (int i = 0; i < 10; i++)
            {
                picker.SelectedIndex = i;
                var page = horoscope.CurrentPage;
                Ui.Until(() => expected[page.GetType()](Texts(page).ToArray()), "the values of " + page.GetType().Name);
            }

            var arrows = Ui.Descendants(NavigationPage.GetTitleView(horoscope)).OfType<ImageButton>().ToList();
            Ui.Tap(arrows[0]);
            Assert.Equal(8, picker.SelectedIndex);
            Assert.IsType<pgSudarshanChakra>(horoscope.CurrentPage);
            Ui.Tap(arrows[1]);
            Assert.IsType<pgYoginiDasha>(horoscope.CurrentPage);
        }
    }
}
