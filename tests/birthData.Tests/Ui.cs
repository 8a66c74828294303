using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace birthData.Tests
{
    /// <summary>
    /// What a user does on a page: find a named control, type, tap; and waiting for the app to answer. All of it
    /// runs on the app's UI thread, as the device's input does.
    /// </summary>
    public static class Ui
    {
        public static void Run(Action action) => UiThread.Invoke(action);

        public static T Run<T>(Func<T> function) => UiThread.Invoke(function);

        public static T Find<T>(Element root, string name) where T : Element
            => Run(() => (T)root.FindByName(name)) ?? throw new InvalidOperationException(name + " not found");

        public static void Type(Element root, string name, string text) => Run(() => Find<InputView>(root, name).Text = text);

        /// <summary>A tap: a button's click, or the tap gesture of the view or of the nearest view around it that has one.</summary>
        public static void Tap(View view) => Run(() => TapNow(view));

        static void TapNow(View view)
        {
            if (view is IButtonController button)
            {
                button.SendClicked();
                return;
            }
            while (!view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                view = (View)view.Parent;
            view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);
        }

        public static void Tap(Element root, string name) => Tap(Find<View>(root, name));

        /// <summary>A field of a page whose view is built in code (no names to find).</summary>
        public static T Field<T>(object page, string name)
            => (T)page.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page);

        /// <summary>The element and every element under it, as they are now.</summary>
        public static System.Collections.Generic.List<Element> Descendants(Element e) => Run(() => All(e).ToList());

        static System.Collections.Generic.IEnumerable<Element> All(Element e)
            => new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(All));

        /// <summary>A tap on the button, or on the tappable element around the label, with that text.</summary>
        public static void TapText(Element root, string text)
        {
            Tap((View)Descendants(root).First(e => (e as Label)?.Text == text || (e as Button)?.Text == text));
        }

        /// <summary>A tap on the row of a list that shows that item.</summary>
        public static void TapRow(ListView list, object item)
        {
            Run(() => ((IListViewController)list).NotifyRowTapped(list.ItemsSource.Cast<object>().ToList().IndexOf(item), null));
        }

        /// <summary>The cell a list makes for its row.</summary>
        public static Cell RowCell(ListView list, int index) => Run(() => ((ITemplatedItemsView<Cell>)list).TemplatedItems[index]);

        /// <summary>Waits (up to 20 s) until the condition holds (the app may still be building what it reads).</summary>
        public static void Until(Func<bool> condition, string what)
        {
            var end = DateTime.UtcNow.AddSeconds(20);
            while (!Holds(condition))
            {
                if (DateTime.UtcNow > end)
                    throw new TimeoutException("still not: " + what);
                Thread.Sleep(50);
            }
        }

        static bool Holds(Func<bool> condition)
        {
            try
            {
                return Run(condition);
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        public static bool Toasted(string text)
        {
            lock (Android.Widget.Toast.Shown) return Android.Widget.Toast.Shown.Contains(text);
        }
    }

    /// <summary>Calls to the backend stand-in that a test makes for its own setup.</summary>
    public static class StandIn
    {
        public static string Post(string url, object body)
        {
            using var client = new HttpClient();
            var content = new StringContent(body is string s ? s : JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            return client.PostAsync(url, content).Result.Content.ReadAsStringAsync().Result;
        }

        /// <summary>A new user, registered through the stand-in; returns its email.</summary>
        public static string NewUser(string password = "secret1")
        {
            string email = "u" + Guid.NewGuid().ToString("N").Substring(0, 10) + "@mail.example";
            Post("https://api.horoscope-service.example/loginregister/register", new { Name = "Asha Rao", Email = email, Phone = "9876543210", password });
            return email;
        }

        public static string Login(string email, string password = "secret1")
            => Post("https://api.horoscope-service.example/loginregister/login", new { Email = email, password });
    }
}
