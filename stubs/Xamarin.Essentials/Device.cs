// Replacement for Xamarin.Essentials (device side). The served package's netstandard build throws
// NotImplementedInReferenceAssemblyException; this does the device's part on this machine:
// app data lives under one folder (environment variable BIRTHDATA_DATA, else the user's local
// application data folder), Preferences are kept in a file there, and the rest are plain device stand-ins.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        internal static string DataRoot
        {
            get
            {
                var root = Environment.GetEnvironmentVariable("BIRTHDATA_DATA");
                if (string.IsNullOrEmpty(root))
                    root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "birthData");
                Directory.CreateDirectory(root);
                return root;
            }
        }

        public static string AppDataDirectory => Directory.CreateDirectory(Path.Combine(DataRoot, "files")).FullName;

        public static string CacheDirectory => Directory.CreateDirectory(Path.Combine(DataRoot, "cache")).FullName;
    }

    public static class Preferences
    {
        static readonly object gate = new object();
        static string FilePath => Path.Combine(FileSystem.DataRoot, "preferences.json");

        static Dictionary<string, string> Load() => File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
            : new Dictionary<string, string>();

        static void Save(Dictionary<string, string> values) => File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));

        public static bool ContainsKey(string key) { lock (gate) return Load().ContainsKey(key); }

        public static string Get(string key, string defaultValue)
        {
            lock (gate) return Load().TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void Set(string key, string value)
        {
            lock (gate)
            {
                var values = Load();
                if (value == null) values.Remove(key); else values[key] = value;
                Save(values);
            }
        }

        public static void Remove(string key)
        {
            lock (gate)
            {
                var values = Load();
                if (values.Remove(key)) Save(values);
            }
        }

        public static void Clear() { lock (gate) Save(new Dictionary<string, string>()); }
    }

    public enum NetworkAccess { Unknown = 0, None = 1, Local = 2, ConstrainedInternet = 3, Internet = 4 }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access) => NetworkAccess = access;

        public NetworkAccess NetworkAccess { get; }
    }

    public static class Connectivity
    {
        static NetworkAccess access = NetworkAccess.Internet;

        /// <summary>The device's network state. The stand-in device is online unless a test takes it offline.</summary>
        public static NetworkAccess NetworkAccess
        {
            get => access;
            // Settable here, and it raises ConnectivityChanged only on an actual change. In
            // Xamarin.Essentials this property is read-only and follows the device.
            set
            {
                if (access == value) return;
                access = value;
                ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(value));
            }
        }

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }

    public static class AppInfo
    {
        /// <summary>Set by the host from the app's manifest.</summary>
        public static string PackageName { get; set; } = "birthData";
        /// <summary>
        /// Fixed defaults that the host may overwrite. Xamarin.Essentials reads the package name
        /// and version from the installed app and offers no setters.
        /// </summary>
        public static string VersionString { get; set; } = "1.0";
    }

    public static class VersionTracking
    {
        static bool? firstLaunchEver;

        public static string CurrentVersion => AppInfo.VersionString;

        /// <summary>True on the first start of the app on this device's data folder.</summary>
        public static bool IsFirstLaunchEver
        {
            // No VersionTracking.Track call is needed here. The first read decides and records the
            // launch under the key VersionTracking.Versions in Preferences, work that
            // Xamarin.Essentials does in Track.
            get
            {
                if (firstLaunchEver == null)
                {
                    firstLaunchEver = !Preferences.ContainsKey("VersionTracking.Versions");
                    Preferences.Set("VersionTracking.Versions", CurrentVersion);
                }
                return firstLaunchEver.Value;
            }
        }
    }

    public static class DeviceInfo
    {
        /// <summary>
        /// The machine's name. On a phone, Xamarin.Essentials gives the user-assigned device name.
        /// </summary>
        public static string Name => Environment.MachineName;
    }

    public enum GeolocationAccuracy { Default = 0, Lowest = 1, Low = 2, Medium = 3, High = 4, Best = 5 }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }
        public TimeSpan Timeout { get; set; }
    }

    public class Location
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public static class Geolocation
    {
        /// <summary>The stand-in device has no location fix: the answer is null, as when none can be had.</summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult<Location>(null);
    }

    public class Locale
    {
        public Locale(string language, string country, string name) { Language = language; Country = country; Name = name; }

        public string Language { get; }
        public string Country { get; }
        public string Name { get; }
    }

    public class SpeechOptions
    {
        public Locale Locale { get; set; }
    }

    /// <summary>Device stand-in: no voice here; what it was asked to say is recorded in Spoken.</summary>
    public static class TextToSpeech
    {
        public static List<string> Spoken { get; } = new List<string>();

        /// <summary>
        /// Always these two locales, whatever the machine has. The library lists the speech
        /// engine's own locales.
        /// </summary>
        public static Task<IEnumerable<Locale>> GetLocalesAsync() => Task.FromResult<IEnumerable<Locale>>(new[]
        {
            new Locale("en", "US", "English (United States)"),
            new Locale("hi", "IN", "Hindi (India)"),
        });

        public static Task SpeakAsync(string text, SpeechOptions options = null, CancellationToken cancelToken = default)
        {
            cancelToken.ThrowIfCancellationRequested();
            lock (Spoken) Spoken.Add(text);
            return Task.CompletedTask;
        }
    }

    public class ShareTextRequest
    {
        public string Text { get; set; }
        public string Title { get; set; }
        public string Subject { get; set; }
        public string Uri { get; set; }
    }

    public class ShareFile
    {
        public ShareFile(string fullPath) => FullPath = fullPath;

        public string FullPath { get; }
    }

    public class ShareFileRequest
    {
        public ShareFileRequest(string title, ShareFile file)
        {
            Title = title;
            File = file;
        }

        public string Title { get; set; }
        public ShareFile File { get; set; }
    }

    /// <summary>Device stand-in for the share sheet: what the app shares is recorded in Requests.</summary>
    public static class Share
    {
        public static List<object> Requests { get; } = new List<object>();

        public static Task RequestAsync(ShareTextRequest request) => Record(request, "text: " + request.Text + " " + request.Uri);

        public static Task RequestAsync(ShareFileRequest request) => Record(request, "file: " + request.File.FullPath);

        static Task Record(object request, string line)
        {
            lock (Requests) Requests.Add(request);
            Console.WriteLine("[share] " + line);
            return Task.CompletedTask;
        }
    }

    public enum PermissionStatus { Unknown = 0, Denied = 1, Disabled = 2, Granted = 3, Restricted = 4 }

    /// <summary>Device stand-in: the user grants each permission the app asks for.</summary>
    public static class Permissions
    {
        public abstract class BasePermission { }

        public class StorageWrite : BasePermission { }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
            => Task.FromResult(PermissionStatus.Granted);

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
            => Task.FromResult(PermissionStatus.Granted);
    }

    public enum SensorSpeed { Default = 0, UI = 1, Game = 2, Fastest = 3 }

    public class CompassData
    {
        public CompassData(double heading) => HeadingMagneticNorth = heading;

        public double HeadingMagneticNorth { get; }
    }

    public class CompassChangedEventArgs : EventArgs
    {
        public CompassChangedEventArgs(CompassData reading) => Reading = reading;

        public CompassData Reading { get; }
    }

    /// <summary>Device stand-in for the compass: it reports Heading (degrees from magnetic north; 0 unless set) once started.</summary>
    public static class Compass
    {
        public static double Heading { get; set; }
        public static bool IsMonitoring { get; private set; }
        public static event EventHandler<CompassChangedEventArgs> ReadingChanged;

        /// <summary>
        /// Raises one reading at Start and none after, even if Heading changes. The library keeps
        /// raising readings while monitoring.
        /// </summary>
        public static void Start(SensorSpeed speed)
        {
            IsMonitoring = true;
            ReadingChanged?.Invoke(null, new CompassChangedEventArgs(new CompassData(Heading)));
        }

        public static void Stop() => IsMonitoring = false;
    }

    public static class Platform
    {
        /// <summary>
        /// Does nothing. On Android, the library's Init records the activity that later calls need.
        /// </summary>
        public static void Init(object activity, object bundle) { }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, object grantResults) { }
    }
}
