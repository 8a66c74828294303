/*
 * Tests the two-person match screens and match by name. Enter fills and submits the birth-data
 * popup, then waits until the popup stack is empty, so every call leaves no popup open. The first
 * test seeds Application.Current.Properties with serialized birthdata records under the keys the
 * match page reads. It then checks what survives a place search and a disappear/appear cycle, and
 * what is stored under bdMM. The second test walks matchMakingBD from its two missing-person
 * alerts to the MatchMakingcarousel, and the third filters names on pgMatchbyNak and opens the
 * result page.
 */
using System;
using System.Linq;
using birthData.Pages;
using birthData.Popups;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace birthData.Tests
{
    /// <summary>Match making of two birth records, and match by name.</summary>
    public class MatchTests
    {
        static string[] Texts(Element root) => Ui.Descendants(root).OfType<Label>().Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t)).ToArray();

        static void Enter(string name, string date, string month, string year)
        {
            Ui.Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is PopupBD, "the birth-data popup");
            var popup = Ui.Run(() => (PopupBD)PopupNavigation.Instance.PopupStack.Last());
            Ui.Type(popup, "entName", name);
            foreach (var (field, value) in new[] { ("entDate", date), ("entMonth", month), ("entYear", year), ("entHour", "10"), ("entMinutes", "30"), ("entSeconds", "0") })
                Ui.Type(popup, field, value);
            Ui.Tap(popup, "btnOk");
            // Waiting for an empty popup stack means the caller's next tap cannot land on a popup
            // that is still open.
            Ui.Until(() => PopupNavigation.Instance.PopupStack.Count == 0, "the popup closed");
        }

        /// <summary>The "New" button of the slot that shows the text (the view a device makes for the row).</summary>
        static Button SlotNew(matchMakingBD page, string slot) => Ui.Run(() =>
        {
            var cv = Ui.Find<CollectionView>(page, "cvSecondPerson");
            // The row is built from the ItemTemplate by hand, bound to the slot string and given
            // the collection view as its parent, so its New button can be found without the
            // platform creating rows.
            var row = (View)cv.ItemTemplate.CreateContent();
            row.BindingContext = slot;
            row.Parent = cv;
            return Ui.Descendants(row).OfType<Button>().Single(b => b.Text == "New");
        });

        [Fact]
        public void TheTwoPersonFormKeepsItsEntriesAndStoresOnlyRealDates()
        {
            AppHost.Home();
            var record = new Models.birthdata { Name = "Arjun", Date = "5", Month = "6", Year = "1988", Hour = "7", Minutes = "45", Seconds = "0", gender = "Male", Lattitude = "26.55N", Longitude = "75.49E", TimeZone = "5.30" };
            var properties = Ui.Run(() => Xamarin.Forms.Application.Current.Properties);
            // SelectedBirthData is set before the page is created and pushed, and the name entry
            // must then fill from it.
            properties["SelectedBirthData"] = JsonConvert.SerializeObject(record);
            var page = Ui.Run(() => new match());
            Ui.Run(() => Screen.Current.Application.MainPage.Navigation.PushAsync(page));
            Ui.Until(() => Ui.Field<Entry>(page, "EntMName").Text == "Arjun", "the selected record");
            Ui.Run(() =>
            {
                Ui.Field<Entry>(page, "EntMName").Text = "Arjun K";
                Ui.Field<TimePicker>(page, "Ftime").Time = new TimeSpan(6, 15, 0);
            });

            // A place searched for the first person: coming back keeps the edited name and time.
            Ui.Tap(Ui.Field<Button>(page, "btnSearchPlaceMale"));
            // The place list is ready once searchplace is on top and its ItemsSource is set.
            // Picking a place must return to this page and keep the edited name and time.
            Ui.Until(() => Screen.Current.TopPage is searchplace place && ((ListView)place.FindByName("lstPlaces")).ItemsSource != null, "the place list");
            var places = Ui.Find<ListView>(AppHost.Top, "lstPlaces");
            Ui.TapRow(places, places.ItemsSource.Cast<Models.placeList>().First(p => p.placename == "Pune"));
            Ui.Until(() => Screen.Current.TopPage == page && Ui.Field<Entry>(page, "EntMPlace").Text.StartsWith("Pune"), "the chosen place");
            Assert.Equal("Arjun K", Ui.Field<Entry>(page, "EntMName").Text);
            Assert.Equal(new TimeSpan(6, 15, 0), Ui.Run(() => Ui.Field<TimePicker>(page, "Ftime").Time));

            // A record opened for the first person afterwards keeps its own coordinates.
            properties["SelectedBirthDataMale"] = JsonConvert.SerializeObject(record);
            Ui.Run(() => { page.SendDisappearing(); page.SendAppearing(); });
            Assert.Equal("26.55N", Ui.Field<Entry>(page, "entLattMale").Text);

            // 31 April for the second person is refused and nothing is stored; 30 April is stored.
            foreach (var day in new[] { "31", "30" })
            {
                Ui.Tap(Ui.Field<Button>(page, "btnDateFemale"));
                Ui.TapText(Ui.Field<DateTimePicker.Date>(page, "dateviewFemale"), day);
                Ui.Until(() => Ui.Field<DateTimePicker.Month>(page, "MonthviewFemale").IsVisible, "the month picker");
                Ui.TapText(Ui.Field<DateTimePicker.Month>(page, "MonthviewFemale"), "APR");
                Ui.Until(() => Ui.Field<DateTimePicker.Year>(page, "yearviewFemale").IsVisible, "the year picker");
                Ui.TapText(Ui.Field<DateTimePicker.Year>(page, "yearviewFemale"), "2000");
                Ui.TapText(page, "Submit");
                if (day == "31")
                {
                    Ui.Until(() => AppHost.Alerts().Any(a => a.Message == "Invalid Date"), "the invalid-date alert");
                    Assert.False(Ui.Run(() => properties.ContainsKey("bdMM")));
                }
            }
            Ui.Until(() => properties.ContainsKey("bdMM"), "the pair stored");
            Assert.Contains("\"FDate\":\"30\"", (string)properties["bdMM"]);
        }

        [Fact]
        public void MatchMakingPairsTheFirstPersonWithTheChosenSecond()
        {
            var home = AppHost.Home();
            Ui.Tap(Ui.Find<Label>(home, "lblmatch"));
            var page = AppHost.Pushed<matchMakingBD>();
            // Submitting with no one chosen asks for the first person. After btAddNew and Enter, a
            // second submit asks for the second person.
            Ui.Tap(page, "btnSubmit");
            Ui.Until(() => AppHost.Alerts().Any(a => a.Message == "Select First Person's Data"), "the first person asked for");
            Ui.Tap(page, "btAddNew");
            Enter("Arjun", "15", "8", "1990");
            Ui.Tap(page, "btnSubmit");
            Ui.Until(() => AppHost.Alerts().Any(a => a.Message == "Select Second Person's Data"), "the second person asked for");
            // The slot bound to an empty string is the one whose New button opens the popup for
            // the second person.
            Ui.Tap(SlotNew(page, ""));
            Enter("Meera", "3", "5", "1992");
            // The first-person label puts two spaces between the name and the date.
            Assert.StartsWith("Arjun  15/8/1990", Ui.Find<Label>(page, "lblFirstPerson").Text);
            Ui.Tap(page, "btnSubmit");

            var carousel = AppHost.Pushed<MatchMakingcarousel>();
            // The first carousel child must list both charts. The second child must show the Guna
            // Milan line once it is made current.
            var charts = Ui.Run(() => (Matchmakingres1)carousel.Children[0]);
            Ui.Until(() => Texts(charts).Any(t => t.StartsWith("Meera 03")), "both people's charts");
            Assert.Contains(Texts(charts), t => t.StartsWith("Arjun 15"));
            Ui.Run(() => carousel.CurrentPage = carousel.Children[1]);
            // The guna milan of the two Moons.
            Ui.Until(() => Texts(carousel.Children[1]).Any(t => t.StartsWith("Guna Milan:")), "the compatibility");
        }

        [Fact]
        public void MatchByNameFiltersNamesAndShowsTheGunaMilan()
        {
            var home = AppHost.Home();
            Ui.TapText(home, "Match by Name");
            var page = AppHost.Pushed<pgMatchbyNak>();
            // Each filter must leave exactly one name in its list, because Single throws otherwise
            // and the selection depends on it.
            Ui.Type(page, "ent1", "ra");
            var boys = Ui.Find<ListView>(page, "listViewm");
            Assert.Equal(new[] { "Ravi" }, Ui.Run(() => boys.ItemsSource.Cast<AstroClasses.nakbyname>().Select(n => n.engcharacter).ToArray()));
            Ui.Run(() => boys.SelectedItem = boys.ItemsSource.Cast<object>().Single());
            Ui.Type(page, "ent2", "NE");
            var girls = Ui.Find<ListView>(page, "listViewf");
            Ui.Run(() => girls.SelectedItem = girls.ItemsSource.Cast<object>().Single());
            Ui.Tap(page, "btngetResult");
            var result = AppHost.Pushed<tabpageMatchbyname>();
            // Ravi: Chitra in Libra; Neha: Anuradha in Scorpio.
            Ui.Until(() => Texts(result).Any(t => t.StartsWith("Guna Milan:")), "the guna milan");
            // Besides the Guna Milan line, the result must contain a Bhakoot 0 label.
            Assert.Contains(Texts(result), t => t.Contains("Bhakoot 0"));
        }
    }
}
