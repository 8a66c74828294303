// Stand-in for the Android runtime (Mono.Android): the Android types the app's Android head uses.
// There is no device here: dialogs and toasts print a line and are kept in a list a test can read,
// assets are read from the Assets folder beside the app, and the screen is a fixed 1080x1920 phone.
using System;
using System.Collections.Generic;
using System.IO;
using SkiaSharp;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public int HeightPixels { get; set; } = 1920;
        public int WidthPixels { get; set; } = 1080;
        public float Density { get; set; } = 3f;
    }
}

namespace Android.Content
{
    using Android.Content.Res;

    public class Context
    {
        public Resources Resources { get; } = new Resources();
        public AssetManager Assets { get; } = new AssetManager();
        public ContentResolver ContentResolver { get; } = new ContentResolver();
    }

    public class ContentResolver
    {
    }
}

namespace Android.Content.Res
{
    public class Configuration
    {
    }

    public class Resources
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
    }

    /// <summary>The app's assets: the files of the Assets folder beside the app.</summary>
    public class AssetManager
    {
        public Stream Open(string fileName) => File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }

    [Flags]
    public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>The device's secure settings; android_id is made once and kept in the app's data folder.</summary>
            public static string GetString(Android.Content.ContentResolver resolver, string name)
            {
                // Any setting name, not only android_id, gets a file holding 16 random hexadecimal
                // characters on first read and that same text afterwards; on Android a secure
                // setting that is not set reads as null.
                var file = Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, name);
                if (!File.Exists(file))
                    File.WriteAllText(file, Guid.NewGuid().ToString("N").Substring(0, 16));
                return File.ReadAllText(file);
            }
        }
    }
}

namespace Android.App
{
    using Android.Content;
    using Android.Content.PM;
    using Android.OS;
    using Android.Views;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    public static class Application
    {
        public static Context Context { get; internal set; } = new Context();
    }

    public class Activity : Context
    {
        readonly Dictionary<int, View> views = new Dictionary<int, View>();

        /// <summary>What Android does when it starts the activity.</summary>
        public void PerformCreate(Bundle savedInstanceState)
        {
            // Application.Context becomes the activity that was started, whereas on Android it is
            // the application's own context, which outlives any activity.
            Application.Context = this;
            OnCreate(savedInstanceState);
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public int ContentViewId { get; private set; }

        /// <summary>Shows a layout of the app's resources; its views are made as FindViewById asks for them.</summary>
        public void SetContentView(int layoutResID)
        {
            ContentViewId = layoutResID;
            views.Clear();
        }

        public View FindViewById(int id)
        {
            // Any id gives a view, a new TextView the first time; Android returns null for an id
            // that is not in the shown layout and gives the layout's own view type.
            if (!views.TryGetValue(id, out var view))
                views[id] = view = new Android.Widget.TextView();
            return view;
        }

        /// <summary>
        /// Every permission reads as granted, whatever was requested; Android reports what the user
        /// actually allowed.
        /// </summary>
        public Permission CheckSelfPermission(string permission) => Permission.Granted;
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) => Which = which;

        public int Which { get; }
    }

    public class Dialog
    {
        /// <summary>Every dialog shown since the start, in order.</summary>
        public static List<Dialog> Shown { get; } = new List<Dialog>();

        public Dialog(Context context)
        {
        }

        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public bool CanceledOnTouchOutside { get; private set; } = true;

        public void SetCancelable(bool flag) => Cancelable = flag;

        public void SetCanceledOnTouchOutside(bool cancel) => CanceledOnTouchOutside = cancel;

        public virtual void Show()
        {
            IsShowing = true;
            lock (Shown) Shown.Add(this);
            Console.WriteLine("[dialog] " + this);
        }

        public void Dismiss() => IsShowing = false;
    }

    public class AlertDialog : Dialog
    {
        readonly List<KeyValuePair<string, EventHandler<DialogClickEventArgs>>> buttons = new List<KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();

        AlertDialog(Context context) : base(context)
        {
        }

        public string Title { get; private set; }
        public string Message { get; private set; }
        public IReadOnlyList<string> Buttons => buttons.ConvertAll(b => b.Key);

        public void SetTitle(string title) => Title = title;

        public void SetMessage(string message) => Message = message;

        /// <summary>The positive button.</summary>
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButtonAt(0, text, handler);

        /// <summary>The negative button.</summary>
        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) => SetButtonAt(1, text, handler);

        void SetButtonAt(int index, string text, EventHandler<DialogClickEventArgs> handler)
        {
            while (buttons.Count <= index)
                buttons.Add(new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(null, null));
            buttons[index] = new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler);
        }

        /// <summary>A tap on the button with that text.</summary>
        public void Click(string text)
        {
            int index = buttons.FindIndex(b => b.Key == text);
            Dismiss();
            buttons[index].Value?.Invoke(this, new DialogClickEventArgs(-1 - index));
        }

        public override string ToString() => $"{Title} | {Message} | buttons: {string.Join(", ", buttons.ConvertAll(b => b.Key).FindAll(b => b != null))} | cancelable: {Cancelable}";

        public class Builder
        {
            readonly Context context;

            public Builder(Context context) => this.context = context;

            public AlertDialog Create() => new AlertDialog(context);
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception e) => Exception = e;

        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        /// <summary>What the runtime does with an exception nothing caught.</summary>
        public static bool RaiseUnhandled(Exception e)
        {
            var args = new RaiseThrowableEventArgs(e);
            UnhandledExceptionRaiser?.Invoke(null, args);
            return args.Handled;
        }
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// Does nothing here; in Xamarin.Android this updates the app's resource id fields.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Widget
{
    using Android.Content;

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast
    {
        /// <summary>Every toast shown since the start, in order.</summary>
        public static List<string> Shown { get; } = new List<string>();

        readonly string text;

        Toast(string text) => this.text = text;

        /// <summary>
        /// The context and duration are ignored; only the text is kept.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show()
        {
            lock (Shown) Shown.Add(text);
            Console.WriteLine("[toast] " + text);
        }
    }

    public class TextView : Android.Views.View
    {
        public string Text { get; set; }
    }
}

namespace Android.Views
{
    using Android.Graphics;

    public class View
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public Color BackgroundColor { get; private set; }

        public void SetBackgroundColor(Color color) => BackgroundColor = color;

        /// <summary>Drawing the view's own content is a renderer's work: here only its background is drawn.</summary>
        public virtual void Draw(Canvas canvas) => canvas.Fill(BackgroundColor);
    }

    public class ViewGroup : View
    {
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public byte R, G, B, A;

        public static Color Rgb(int red, int green, int blue) => new Color { R = (byte)red, G = (byte)green, B = (byte)blue, A = 255 };
    }

    public class Paint
    {
        public Color Color { get; set; }
    }

    public class Bitmap
    {
        internal readonly SKBitmap Pixels;

        Bitmap(int width, int height) => Pixels = new SKBitmap(width, height, SKColorType.Rgba8888, SKAlphaType.Premul);

        public enum Config { Argb8888 }

        public enum CompressFormat { Jpeg, Png }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            if (width <= 0 || height <= 0)
                throw new ArgumentException("width and height must be > 0");
            return new Bitmap(width, height);
        }

        public bool Compress(CompressFormat format, int quality, System.IO.Stream stream)
        {
            using (var image = SKImage.FromBitmap(Pixels))
            using (var data = image.Encode(format == CompressFormat.Jpeg ? SKEncodedImageFormat.Jpeg : SKEncodedImageFormat.Png, quality))
                data.SaveTo(stream);
            return true;
        }
    }

    public class Canvas
    {
        readonly Bitmap bitmap;

        public Canvas(Bitmap bitmap) => this.bitmap = bitmap;

        internal void Fill(Color color)
        {
            using (var canvas = new SKCanvas(bitmap.Pixels))
                canvas.Clear(new SKColor(color.R, color.G, color.B, color.A));
        }

        public void DrawBitmap(Bitmap source, float left, float top, Paint paint)
        {
            using (var canvas = new SKCanvas(bitmap.Pixels))
                canvas.DrawBitmap(source.Pixels, left, top);
        }
    }
}

namespace Android.Support.V4.App
{
    public static class ActivityCompat
    {
        /// <summary>The stand-in device grants every permission at once.</summary>
        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode)
        {
            var granted = Array.ConvertAll(permissions, p => Android.Content.PM.Permission.Granted);
            activity.OnRequestPermissionsResult(requestCode, permissions, granted);
        }
    }
}
