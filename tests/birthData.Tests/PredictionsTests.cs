/*
 * Exercises the predictions carousel and the Lal Kitab pages. Tiles open the PopupBD birth-data
 * popup, EnterMeera fills and saves it, and AppHost.Pushed waits for the page that follows. Each
 * check polls label text, which here includes FormattedText spans, until the readings for the
 * entered birth appear. One test calls clsPredictions.getKaalSarp directly with a hand-built
 * longitude array instead of going through a page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using birthData.AstroClasses;
using birthData.ContentViews.Lalkitab;
using birthData.Pages;
using birthData.Pages.LalKitab;
using birthData.Pages.Numerology;
using birthData.Pages.Predictions;
using birthData.Popups;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace birthData.Tests
{
    /// <summary>The predictions carousel and the Lal Kitab pages.</summary>
    public class PredictionsTests
    {
        /// <summary>A home tile that asks for birth data first: 15 Aug 1990, 10:30, New Delhi, entered in its popup.</summary>
        static HomePage HomeThroughPopup(string tile, int month = 8, int year = 1990)
        {
            var home = AppHost.Home();
            Ui.Tap(Ui.Find<Label>(home, tile));
            // Month and year are parameters so a test can produce a different chart while keeping
            // the rest of the birth data.
            EnterMeera(month, year);
            return home;
        }

        static void EnterMeera(int month, int year)
        {
            Ui.Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is PopupBD, "the birth-data popup");
            var popup = Ui.Run(() => (PopupBD)PopupNavigation.Instance.PopupStack.Last());
            Ui.Type(popup, "entName", "Meera");
            // The date and time fields are typed one by one before btnOk, with seconds fixed at 0.
            foreach (var (field, value) in new[] { ("entDate", "15"), ("entMonth", month.ToString()), ("entYear", year.ToString()), ("entHour", "10"), ("entMinutes", "30"), ("entSeconds", "0") })
                Ui.Type(popup, field, value);
            Ui.Tap(popup, "btnOk");
        }

        /// <summary>
        /// A label with null Text contributes the concatenation of its spans. With no FormattedText
        /// either, it yields an empty string, which the filter drops.
        /// </summary>
        static string[] Texts(Element root) => Ui.Descendants(root).OfType<Label>().Select(l => l.Text ?? string.Concat(l.FormattedText?.Spans.Select(s => s.Text) ?? new string[0])).Where(t => !string.IsNullOrEmpty(t)).ToArray();

        /// <summary>
        /// Single throws if no title icon, or more than one, uses that file. Each icon file must
        /// therefore be unique in the title view.
        /// </summary>
        static ImageButton TitleIcon(Page page, string file)
            => Ui.Descendants(NavigationPage.GetTitleView(page)).OfType<ImageButton>().Single(b => (b.Source as FileImageSource)?.File == file);

        [Fact]
        public void CarouselShowsEachReadingEditsAndReadsAloud()
        {
            HomeThroughPopup("lblhoroPred");
            var carousel = AppHost.Pushed<PredictionCarosl>();
            var picker = Ui.Find<Picker>(carousel, "pkrPage");
            // One picker entry for each of the five carousel pages listed below.
            Assert.Equal(5, picker.Items.Count);
            // Virgo rising, Mars in Aries (8th), Moon in Rohini: Manglik; planets on both sides of Rahu and Ketu.
            var expected = new (Type page, string text)[]
            {
                (typeof(pgManglikDosh), "Mars in house 8 (Aries)\nManglik"),
                (typeof(pgKaalsarp), "No Kaal Sarp Dosh: the planets lie on both sides of Rahu and Ketu."),
                (typeof(pgGems), "The stone of Saturn..i.e..Blue Sapphire is for..intelligence, learning and children"),
                (typeof(pgNakPhal), "Born in Rohini (ruled by Moon), you have the serpent's build and bearing, with bright eyes."),
                (typeof(pgGrahPhal), "Sun in Cancer, in the 11th house: it acts on gains and friends.\nIts influence is steady; its lord is Moon."),
            };
            for (int i = 0; i < 5; i++)
            {
                // The first page is checked as it opens. Every later one is reached through the
                // title bar's next icon.
                if (i > 0)
                    Ui.Tap(TitleIcon(carousel, "nextwhite.png"));
                var page = Ui.Run(() => carousel.CurrentPage);
                Assert.IsType(expected[i].page, page);
                Ui.Until(() => Texts(page).Any(t => t.Contains(expected[i].text)), expected[i].page.Name);
            }
            // The gems page (index 2) also states the fifth house's sign and lord.
            Assert.Contains(Texts(carousel.Children[2]), t => t.Contains("Sign of Fifth House is Capricorn and Its lord is Saturn"));
            // The birth data went to the readings' services over https.
            Assert.Empty(AppHost.PlainHttp());

            Ui.Tap(TitleIcon(carousel, "play.png"));
            // Playing reads the current page, the Grah Phal one after the loop. The wait is on the
            // spoken text that TextToSpeech records.
            Ui.Until(() => TextToSpeech.Spoken.Any(t => t.StartsWith("Sun in Cancer")), "the Grah Phal read aloud");
            Ui.Tap(TitleIcon(carousel, "stop.png"));
            // Stopping must restore the play icon's visibility.
            Assert.True(Ui.Run(() => TitleIcon(carousel, "play.png").IsVisible));

            Ui.Tap(TitleIcon(carousel, "previouswhite.png"));
            // The Nakshatra page instance is captured before the edit.
            var nakPhal = Ui.Run(() => (pgNakPhal)carousel.CurrentPage);
            Ui.Tap(TitleIcon(carousel, "editiconWhite.png"));
            EnterMeera(8, 1991);
            // The wait is on that captured instance's label, so the carousel must refresh its
            // existing page with the 1991 reading.
            Ui.Until(() => Ui.Find<Label>(nakPhal, "lbl1").Text.StartsWith("Born in Chitra"), "the reading of the edited birth");

            // Selecting picker index 0 jumps back to the Manglik page.
            Ui.Run(() => picker.SelectedIndex = 0);
            Ui.Tap(carousel.Children[0], "manglikPred");
            var detail = AppHost.Pushed<manglikPrediction>();
            Assert.Contains("Mars in the 1st, 2nd, 4th, 7th, 8th or 12th house", Ui.Find<Label>(detail, "lbldes").Text);
            Ui.Run(() => detail.Navigation.PopAsync());
            Ui.Tap(carousel.Children[0], "btnAsknow");
            // The ask-now button is expected to push the login page.
            AppHost.Pushed<loginuser>();
        }

        [Fact]
        public void KaalSarpIsNamedByRahusHouseWhenEveryPlanetLiesOnOneSide()
        {
            // Ascendant in Aries, Rahu at 10 (1st house), Ketu at 190; Sun to Saturn between them.
            var pp = new double[26];
            pp[8] = 10; pp[9] = 190;
            // Planets 1 to 7 sit at 40, 60 … 160, all between Rahu and Ketu.
            for (int p = 1; p <= 7; p++)
                pp[p] = 20 + 20 * p;
            var kaalSarp = new clsPredictions().getKaalSarp(pp);
            Assert.Equal("Anant Kaal Sarp Dosh is present.", kaalSarp["Dosh"]);
            Assert.Contains("Rahu in house 1 and Ketu in house 7", kaalSarp["Prediction"]);
            // The same planets on the Ketu side: the reverse yoga.
            for (int p = 1; p <= 7; p++)
                pp[p] += 180;
            Assert.StartsWith("Anant Kaal Sarp Dosh is present (reverse", new clsPredictions().getKaalSarp(pp)["Dosh"]);
        }

        [Fact]
        public void LalKitabChartVarshphalAndParibhasha()
        {
            // 15 Dec 2020: Jupiter with Saturn in Capricorn, a dharmi teva.
            var home = HomeThroughPopup("lblLalkitab", 12, 2020);
            var tabs = AppHost.Pushed<lalKitabtabbed>();
            var houses = Ui.Run(() => (pgLalkitabhosuePos)tabs.Children[0]);
            // The house table is built after the tab opens, so the wait is for the cell at row 1,
            // column 5.
            Ui.Until(() => Ui.Descendants(houses).OfType<Label>().Any(l => Grid.GetRow(l) == 1 && Grid.GetColumn(l) == 5), "the house table");
            // The debilitated column of the 1st house (Aries) holds Saturn, not its owner Mars.
            Assert.Equal("Saturn", Ui.Run(() => Ui.Descendants(houses).OfType<Label>().Single(l => Grid.GetRow(l) == 1 && Grid.GetColumn(l) == 5).FormattedText.ToString()));
            Ui.Run(() => tabs.CurrentPage = tabs.Children[1]);
            // Eighteen labels means nine cards of two labels each. Even positions hold the planet
            // names.
            Ui.Until(() => Texts(tabs.Children[1]).Length == 18, "nine planet cards");
            Assert.Equal(new[] { "Sun", "Moon", "Mars" }, Texts(tabs.Children[1]).Where((t, i) => i % 2 == 0).Take(3));
            // Saved to compare with the predictions of the second birth below.
            var predictions = Texts(tabs.Children[1]);
            Ui.Run(() => home.Navigation.PopAsync());

            Ui.Tap(Ui.Find<Label>(home, "lblLalkitabvershphal"));
            var varsh = AppHost.Pushed<pgLalkitabVarshphal>();
            Ui.Until(() => Texts(varsh).Contains("Varsh Kundli 2020"), "the first year's kundli");
            // The next arrow advances the Varsh Kundli by one year.
            Ui.Tap(Ui.Descendants(varsh).OfType<ImageButton>().Single(b => (b.Source as FileImageSource)?.File == "next.png"));
            Ui.Until(() => Texts(varsh).Contains("Varsh Kundli 2021"), "the next year's kundli");
            Ui.Run(() => home.Navigation.PopAsync());

            Ui.Tap(Ui.Find<Label>(home, "lblgrahpribhasha"));
            var paribhasha = AppHost.Pushed<pgGrahParibhasha>();
            Ui.Until(() => Texts(paribhasha).Any(t => t.StartsWith("Dharmi Teva Jupiter - Saturn")), "the dharmi teva card");
            // The Paribhasha page must show exactly one planet chart.
            Assert.Single(Ui.Descendants(paribhasha).OfType<planetposLalkitab>());
            Ui.Run(() => home.Navigation.PopAsync());

            // Another birth through the Horoscope tile: the predictions are those of the new chart.
            Ui.Tap(Ui.Find<Label>(home, "lblhoro"));
            EnterMeera(8, 1990);
            // Only one Horoscope page push is awaited. The later Lal Kitab tile is expected to
            // open without a popup and use this newer birth.
            AppHost.Pushed<horoscopePage>();
            Ui.Run(() => home.Navigation.PopAsync());
            Ui.Tap(Ui.Find<Label>(home, "lblLalkitab"));
            tabs = AppHost.Pushed<lalKitabtabbed>();
            Ui.Run(() => tabs.CurrentPage = tabs.Children[1]);
            Ui.Until(() => Texts(tabs.Children[1]).Length == 18, "nine planet cards");
            // The 1990 chart must give planet cards different from the December 2020 ones.
            Assert.NotEqual(predictions, Texts(tabs.Children[1]));
        }
    }
}
