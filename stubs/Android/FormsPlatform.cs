// Stand-in for Xamarin.Forms.Platform.Android (no renderer can be had here). Forms.Init installs a headless
// Xamarin.Forms platform: platform services, device info, system resources and a store for
// Application.Properties. The Screen shows pages as a renderer would: it marks them platform-enabled and
// sends Appearing and Disappearing on MainPage changes, pushes and pops, modal pages and carousel and tab
// changes. DisplayAlert, action sheets and prompts are recorded and answered (accept, or the first choice,
// unless a test queued another answer).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static Android.Content.Context Context { get; private set; }

        public static void SetFlags(params string[] flags) => Device.SetFlags(flags);

        public static void Init(Android.Content.Context activity, Android.OS.Bundle bundle)
        {
            Context = activity;
            if (IsInitialized)
                return;
            Device.PlatformServices = new Platform.Android.HeadlessPlatformServices();
            Device.Info = new Platform.Android.HeadlessDeviceInfo();
            DependencyService.Register<ISystemResourcesProvider, Platform.Android.HeadlessSystemResources>();
            DependencyService.Register<IDeserializer, Platform.Android.HeadlessPropertiesStore>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            MessagingCenter.Subscribe<Page, AlertArguments>(Platform.Android.Screen.Current, Page.AlertSignalName, Platform.Android.Screen.Current.OnAlert);
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(Platform.Android.Screen.Current, Page.ActionSheetSignalName, Platform.Android.Screen.Current.OnActionSheet);
            MessagingCenter.Subscribe<Page, PromptArguments>(Platform.Android.Screen.Current, Page.PromptSignalName, Platform.Android.Screen.Current.OnPrompt);
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}

namespace Xamarin
{
    public static class FormsMaps
    {
        /// <summary>
        /// Does nothing here; the Xamarin.Forms.Maps library sets up its map support in this call.
        /// </summary>
        public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    using global::Android.App;
    using global::Android.OS;

    public class FormsAppCompatActivity : Activity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>Shows the application's MainPage on the screen and starts it.</summary>
        protected void LoadApplication(Xamarin.Forms.Application application)
        {
            Screen.Current.Load(application);
            application.SendStart();
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public class ViewRenderer<TView, TNativeView> where TView : View where TNativeView : global::Android.Views.View
    {
        public TView Element { get; private set; }
        public global::Android.Views.ViewGroup ViewGroup { get; } = new global::Android.Views.ViewGroup();

        public void SetElement(TView element)
        {
            var old = Element;
            Element = element;
            // No layout here: the native view takes the element's laid-out size, else the screen's.
            ViewGroup.Width = element.Width > 0 ? (int)(element.Width * 3) : 1080;
            ViewGroup.Height = element.Height > 0 ? (int)(element.Height * 3) : 1920;
            OnElementChanged(new ElementChangedEventArgs<TView>(old, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
        }
    }

    public static class BrushExtensions
    {
        public static void UpdateBackground(this global::Android.Graphics.Paint paint, Brush brush, int height, int width)
        {
            // Only a solid brush is applied, and always with full alpha because Color.Rgb sets A
            // to 255. A gradient brush leaves the paint as it was, and height and width are not
            // used, whereas Xamarin.Forms turns gradients into a shader sized by them.
            if (brush is SolidColorBrush solid)
            {
                var c = solid.Color;
                paint.Color = global::Android.Graphics.Color.Rgb((int)(c.R * 255), (int)(c.G * 255), (int)(c.B * 255));
            }
        }
    }

    /// <summary>A recorded DisplayAlert, action sheet or prompt, and the answer it got.</summary>
    public class ShownAlert
    {
        public string Kind;
        public string Title;
        public string Message;
        public string[] Buttons;
        public object Answer;

        public override string ToString() => $"{Kind}: {Title} | {Message} | buttons: {string.Join(", ", Buttons.Where(b => b != null))} -> {Answer}";
    }

    /// <summary>The headless screen: what is shown, the alerts it answered, and the pages' lifecycle.</summary>
    public class Screen : INavigation
    {
        public static Screen Current { get; } = new Screen();

        readonly List<Page> modalStack = new List<Page>();
        readonly HashSet<Element> hooked = new HashSet<Element>();
        readonly Queue<object> answers = new Queue<object>();

        public Xamarin.Forms.Application Application { get; private set; }
        public List<ShownAlert> Alerts { get; } = new List<ShownAlert>();
        public List<Uri> OpenedUris { get; } = new List<Uri>();

        /// <summary>The answer the next alert, action sheet or prompt gets (bool, choice text, or prompt text).</summary>
        public void QueueAnswer(object answer)
        {
            lock (answers) answers.Enqueue(answer);
        }

        object NextAnswer(object byDefault)
        {
            lock (answers) return answers.Count > 0 ? answers.Dequeue() : byDefault;
        }

        /// <summary>The page the user sees: the top modal page, else the MainPage's current page.</summary>
        public Page TopPage
        {
            get
            {
                Page page = modalStack.Count > 0 ? modalStack[modalStack.Count - 1] : Application?.MainPage;
                while (page is IPageContainer<Page> container && container.CurrentPage != null)
                    page = container.CurrentPage;
                return page;
            }
        }

        public void Load(Xamarin.Forms.Application application)
        {
            if (Application != null)
                Application.PropertyChanging -= OnApplicationChanging;
            if (Application != null)
                Application.PropertyChanged -= OnApplicationChanged;
            Application = application;
            modalStack.Clear();
            application.NavigationProxy.Inner = this;
            application.PropertyChanging += OnApplicationChanging;
            application.PropertyChanged += OnApplicationChanged;
            Show(application.MainPage);
        }

        void OnApplicationChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName != nameof(Xamarin.Forms.Application.MainPage))
                return;
            // A new MainPage replaces the whole page model, as on Android: the modal pages go with the old one.
            modalStack.ForEach(Hide);
            modalStack.Clear();
            Hide(Application.MainPage);
        }

        void OnApplicationChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Xamarin.Forms.Application.MainPage))
                Show(Application.MainPage);
        }

        /// <summary>
        /// Marks the page (its views, and the pages it holds) platform-enabled, sends it Appearing and lays it out
        /// on the screen, in a renderer's order (Appearing when it is attached, then its first layout).
        /// </summary>
        public void Show(Page page)
        {
            if (page == null)
                return;
            Enable(page);
            page.SendAppearing();
            if (page.Width <= 0)
                page.Layout(new Rectangle(0, 0, Device.Info.ScaledScreenSize.Width, Device.Info.ScaledScreenSize.Height));
        }

        public void Hide(Page page) => page?.SendDisappearing();

        void Enable(Page page)
        {
            EnableViews(page);
            AttachRenderers(page);
            if (hooked.Add(page))
            {
                page.DescendantAdded += (s, e) => { if (e.Element is VisualElement view && !(view is Page)) view.IsPlatformEnabled = true; };
                if (page is NavigationPage navigation)
                {
                    var controller = (INavigationPageController)navigation;
                    controller.PushRequested += (s, e) => { Hide(Previous(navigation, e.Page)); Show(e.Page); };
                    controller.PopRequested += (s, e) => { Hide(e.Page); Show(Previous(navigation, e.Page)); };
                    controller.PopToRootRequested += (s, e) => { Hide(navigation.CurrentPage); Show(navigation.RootPage); };
                }
                if (page is MultiPage<Page> tabs)
                {
                    Page current = tabs.CurrentPage;
                    tabs.CurrentPageChanged += (s, e) => { Hide(current); current = tabs.CurrentPage; Show(current); };
                }
                if (page is MultiPage<ContentPage> carousel)
                {
                    Page current = carousel.CurrentPage;
                    carousel.CurrentPageChanged += (s, e) => { Hide(current); current = carousel.CurrentPage; Show(current); };
                }
            }
            if (page is IPageContainer<Page> pages && pages.CurrentPage != null)
                Enable(pages.CurrentPage);
        }

        static void EnableViews(Element element)
        {
            if (element is VisualElement view)
                view.IsPlatformEnabled = true;
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                if (!(child is Page))
                    EnableViews(child);
        }

        /// <summary>Gives each view that has a custom renderer (ExportRenderer) its renderer, once.</summary>
        void AttachRenderers(Element root)
        {
            foreach (var child in ((IElementController)root).LogicalChildren.ToList())
            {
                if (child is View view && !(child is Page) && hooked.Add(view))
                {
                    var rendererType = Registrar.Registered.GetHandlerType(view.GetType());
                    var setElement = rendererType?.GetMethod("SetElement");
                    if (setElement != null && setElement.GetParameters()[0].ParameterType.IsInstanceOfType(view))
                        setElement.Invoke(Activator.CreateInstance(rendererType, true), new object[] { view });
                }
                if (!(child is Page))
                    AttachRenderers(child);
            }
        }

        static Page Previous(NavigationPage navigation, Page page)
        {
            var stack = navigation.Navigation.NavigationStack;
            int index = stack.ToList().IndexOf(page);
            return index > 0 ? stack[index - 1] : null;
        }

        internal void OnAlert(Page sender, AlertArguments args)
        {
            // An alert with no cancel button answers true and takes nothing from the queue, so a
            // queued answer is left for the next alert, sheet or prompt; unlike on a device, the
            // answer comes at once.
            bool answer = args.Cancel == null || (bool)NextAnswer(true);
            Record(new ShownAlert { Kind = "alert", Title = args.Title, Message = args.Message, Buttons = new[] { args.Accept, args.Cancel }, Answer = answer });
            args.SetResult(answer);
        }

        internal void OnActionSheet(Page sender, ActionSheetArguments args)
        {
            var choices = (args.Buttons ?? Enumerable.Empty<string>()).ToArray();
            // With no queued answer, an action sheet picks its first button, else its cancel text;
            // the destruction button is never chosen by default.
            string answer = (string)NextAnswer(choices.FirstOrDefault() ?? args.Cancel);
            Record(new ShownAlert { Kind = "action sheet", Title = args.Title, Message = "", Buttons = choices.Concat(new[] { args.Destruction, args.Cancel }).ToArray(), Answer = answer });
            args.SetResult(answer);
        }

        internal void OnPrompt(Page sender, PromptArguments args)
        {
            string answer = (string)NextAnswer(args.InitialValue ?? "");
            Record(new ShownAlert { Kind = "prompt", Title = args.Title, Message = args.Message, Buttons = new[] { args.Accept, args.Cancel }, Answer = answer });
            args.SetResult(answer);
        }

        void Record(ShownAlert alert)
        {
            lock (Alerts) Alerts.Add(alert);
            Console.WriteLine("[alert] " + alert);
        }

        // Modal pages: Application's navigation hands them here.
        public IReadOnlyList<Page> ModalStack => modalStack.ToList();
        public IReadOnlyList<Page> NavigationStack => new List<Page>();

        public Task PushModalAsync(Page page) => PushModalAsync(page, true);

        public Task PushModalAsync(Page page, bool animated)
        {
            Hide(TopPage);
            modalStack.Add(page);
            Show(page);
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);

        public Task<Page> PopModalAsync(bool animated)
        {
            var page = modalStack[modalStack.Count - 1];
            modalStack.RemoveAt(modalStack.Count - 1);
            Hide(page);
            Show(TopPage);
            return Task.FromResult(page);
        }

        public void InsertPageBefore(Page page, Page before) => throw new InvalidOperationException("not a navigation page");
        public Task<Page> PopAsync() => throw new InvalidOperationException("not a navigation page");
        public Task<Page> PopAsync(bool animated) => throw new InvalidOperationException("not a navigation page");
        public Task PopToRootAsync() => throw new InvalidOperationException("not a navigation page");
        public Task PopToRootAsync(bool animated) => throw new InvalidOperationException("not a navigation page");
        public Task PushAsync(Page page) => throw new InvalidOperationException("not a navigation page");
        public Task PushAsync(Page page, bool animated) => throw new InvalidOperationException("not a navigation page");
        public void RemovePage(Page page) => throw new InvalidOperationException("not a navigation page");
    }

    /// <summary>
    /// The app's main (UI) thread: one thread runs everything posted to it in turn, and awaits made on it
    /// come back to it, as on the device. An exception nothing caught goes to AndroidEnvironment's
    /// handlers and is kept in Crashes.
    /// </summary>
    public static class UiThread
    {
        static readonly System.Collections.Concurrent.BlockingCollection<Action> queue = new System.Collections.Concurrent.BlockingCollection<Action>();
        static readonly Thread thread;

        public static List<Exception> Crashes { get; } = new List<Exception>();

        static UiThread()
        {
            thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new Context());
                foreach (var action in queue.GetConsumingEnumerable())
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        lock (Crashes) Crashes.Add(e);
                        Console.WriteLine("[crash] " + e);
                        global::Android.Runtime.AndroidEnvironment.RaiseUnhandled(e);
                    }
                }
            }) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public static bool IsCurrent => Thread.CurrentThread == thread;

        public static void Post(Action action) => queue.Add(action);

        /// <summary>Runs the function on the UI thread and waits for its result.</summary>
        public static T Invoke<T>(Func<T> function)
        {
            if (IsCurrent)
                return function();
            var done = new TaskCompletionSource<T>();
            Post(() =>
            {
                try { done.SetResult(function()); }
                catch (Exception e) { done.SetException(e); }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        public static void Invoke(Action action) => Invoke(() => { action(); return true; });

        class Context : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }
    }

    class HeadlessPlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => !UiThread.IsCurrent;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always light here; on a device the theme follows the system setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => UiThread.Post(action);

        public Ticker CreateTicker() => new HeadlessTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            // These sizes are fixed, and the element type and useOldSizes are ignored; on Android
            // the sizes come from the platform's text appearances and depend on useOldSizes.
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        /// <summary>
        /// Every name gives Color.Default; on Android a named system color is looked up.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
                return new MemoryStream(await client.GetByteArrayAsync(uri, cancellationToken));
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new HeadlessStorage();

        public void OpenUriAction(Uri uri)
        {
            lock (Screen.Current.OpenedUris) Screen.Current.OpenedUris.Add(uri);
            Console.WriteLine("[open] " + uri);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => UiThread.Post(() =>
            {
                if (!callback())
                    timer.Dispose();
            }), null, interval, interval);
        }

        public void QuitApplication() => Console.WriteLine("[quit]");

        /// <summary>
        /// Every view measures as 0 by 0, so a Label or other natively measured view requests no
        /// space unless a size is set on it; on Android the native view is measured.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
    }

    class HeadlessTicker : Ticker
    {
        Timer timer;

        protected override void EnableTimer() => timer = new Timer(_ => UiThread.Post(() => SendSignals()), null, 0, 16);

        protected override void DisableTimer() => timer?.Dispose();
    }

    class HeadlessDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    class HeadlessSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            foreach (var name in new[] { Device.Styles.BodyStyleKey, Device.Styles.TitleStyleKey, Device.Styles.SubtitleStyleKey, Device.Styles.CaptionStyleKey, Device.Styles.ListItemTextStyleKey, Device.Styles.ListItemDetailTextStyleKey })
                resources[name] = new Style(typeof(Label));
            return resources;
        }
    }

    /// <summary>Application.Properties kept as JSON in the app's data folder (values JSON can hold).</summary>
    class HeadlessPropertiesStore : IDeserializer
    {
        static string FilePath => Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "PropertyStore.json");

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            // Newtonsoft reads JSON numbers into object as long or double, so an int saved under a
            // key comes back as a long and a cast such as (int)Properties[key] throws
            // InvalidCastException; Xamarin.Forms' own store gives back the type that was saved.
            IDictionary<string, object> values = File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
                : new Dictionary<string, object>();
            return Task.FromResult(values ?? new Dictionary<string, object>());
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            // Only null, strings and primitive values are written; a DateTime, a decimal or any
            // object stored in Properties is dropped without error, whereas Xamarin.Forms' own
            // store writes the types its data contract serializer can handle.
            var kept = properties.Where(p => p.Value == null || p.Value is string || p.Value.GetType().IsPrimitive)
                .ToDictionary(p => p.Key, p => p.Value);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(kept));
            return Task.CompletedTask;
        }
    }

    class HeadlessStorage : IIsolatedStorageFile
    {
        static string Root => Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "IsolatedStorage");

        static string Full(string path) => Path.Combine(Root, path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access));
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }
}

namespace Plugin.Media
{
    public interface IMedia
    {
        Task<bool> Initialize();
    }

    public static class CrossMedia
    {
        public static IMedia Current { get; } = new NoCamera();

        /// <summary>The stand-in device has no camera or gallery; initialising it succeeds at once.</summary>
        class NoCamera : IMedia
        {
            public Task<bool> Initialize() => Task.FromResult(true);
        }
    }
}

namespace Plugin.Permissions
{
    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        /// <summary>
        /// Does nothing here; the permissions plugin completes its pending permission requests with
        /// these results.
        /// </summary>
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }
    }
}

namespace Plugin.CurrentActivity
{
    public class CrossCurrentActivity
    {
        public static CrossCurrentActivity Current { get; } = new CrossCurrentActivity();

        public Android.App.Activity Activity { get; private set; }

        public void Init(Android.App.Activity activity, Android.OS.Bundle bundle) => Activity = activity;
    }
}
