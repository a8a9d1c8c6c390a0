// Stand-in for the phone that hosts the app: Xamarin.Forms has no platform on these machines, so
// this class plays the phone's part. It runs the main loop (what the app hands to the main thread;
// awaited calls go on where they finish, as the app's blocking storage reads need), installs the platform
// services and the services the app asks for through DependencyService, and keeps the device's
// settings (network, position, photo, permissions the user grants).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZenreRex.Core.Dependencies.Interfaces;

namespace Phone
{
    public class PhonePlatform
    {
        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        readonly Thread _mainThread = Thread.CurrentThread;

        public static PhonePlatform Current { get; private set; }

        /// <summary>What the HUD shows; Busy while a progress is displayed.</summary>
        public List<string> Messages { get; } = new List<string>();
        public bool Busy { get; set; }
        public List<string> Contacts { get; } = new List<string>();
        public string DataFolder { get; }

        /// <summary>Starts the phone on this thread, with its data (the SQLite file, contacts) in the folder.</summary>
        public PhonePlatform(string dataFolder, int width = 1080, int height = 1920)
        {
            Current = this;
            DataFolder = Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(DataFolder);
            Device.PlatformServices = new Services(this);
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, Resources>();
            DependencyService.Register<ISQLite, Sqlite>();
            DependencyService.Register<IHUD, Hud>();
            DependencyService.Register<IContacts, DeviceContacts>();
            ZenreRex.Core.App.ScreenWidth = width;
            ZenreRex.Core.App.ScreenHeight = height;
        }

        /// <summary>The device settings the plugins answer from.</summary>
        public void SetDevice(bool connected, Plugin.Geolocator.Abstractions.Position position, string photo, IEnumerable<Permission> grants)
        {
            Plugin.Connectivity.CrossConnectivity.Current.IsConnected = connected;
            Plugin.Geolocator.CrossGeolocator.Current.Position = position;
            Plugin.Media.CrossMedia.Current.PhotoFile = photo;
            foreach (var permission in grants)
                Plugin.Permissions.CrossPermissions.Current.UserGrants.Add(permission);
        }

        public void Post(Action action) => _queue.Add(action);

        /// <summary>
        /// Runs what is queued on the main loop until nothing more comes for the quiet time; while
        /// the HUD shows progress (a call is running) it waits up to the longest time.
        /// </summary>
        public void Pump(int quietMs = 300, int longestMs = 30000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(longestMs);
            while (DateTime.UtcNow < end)
            {
                if (_queue.TryTake(out var action, Busy ? 100 : quietMs))
                    action();
                else if (!Busy)
                    return;
            }
        }

        /// <summary>Runs the function on the main loop and pumps until its task is done.</summary>
        public T Run<T>(Func<Task<T>> function, int longestMs = 30000)
        {
            Task<T> task = null;
            Post(() => task = function());
            var end = DateTime.UtcNow.AddMilliseconds(longestMs);
            while ((task == null || !task.IsCompleted) && DateTime.UtcNow < end)
                if (_queue.TryTake(out var action, 50))
                    action();
            return task.GetAwaiter().GetResult();
        }

        class Services : IPlatformServices
        {
            readonly PhonePlatform _phone;
            public Services(PhonePlatform phone) => _phone = phone;
            public bool IsInvokeRequired => Thread.CurrentThread != _phone._mainThread;
            public string RuntimePlatform => Device.Android;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public void BeginInvokeOnMainThread(Action action) => _phone.Post(action);
            public Ticker CreateTicker() => new PhoneTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size == NamedSize.Large ? 22 : size == NamedSize.Small ? 12 : 14;
            public Color GetNamedColor(string name) => Color.Default;
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new System.Net.Http.HttpClient().GetStreamAsync(uri, cancellationToken);
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("The phone keeps no isolated storage.");
            public void OpenUriAction(Uri uri) => Console.WriteLine($"open {uri}");
            public void QuitApplication() => Environment.Exit(0);
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));
            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => _phone.Post(() => { if (!callback()) timer.Dispose(); }), null, interval, interval);
            }
        }

        class PhoneTicker : Ticker
        {
            protected override void EnableTimer() { }
            protected override void DisableTimer() { }
        }

        class Resources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class Sqlite : ISQLite
        {
            public string GetConnection(string dbName) => Path.Combine(Current.DataFolder, dbName);
        }

        class Hud : IHUD
        {
            void Show(string text)
            {
                if (!string.IsNullOrEmpty(text))
                {
                    Current.Messages.Add(text);
                    Console.WriteLine("[HUD] " + text);
                }
            }

            public void Display(string message) { Current.Busy = true; Show(message); }
            public void Dismiss() => Current.Busy = false;
            public void DisplayError(string message, int milliseconds) { Current.Busy = false; Show(message); }
            public void DisplaySuccess(string message, int milliseconds) { Current.Busy = false; Show(message); }
            public void DisplayProgress(string message, int percent) => Show(message);
            public void ShowToast(string message, int milliseconds) => Show(message);
        }

        /// <summary>The device's address book, kept in contacts.txt in the data folder.</summary>
        class DeviceContacts : IContacts
        {
            public void AddContact(string firstname, string lastname, string phone, string mobile, string email)
            {
                var line = $"{firstname} {lastname}; {phone}; {mobile}; {email}";
                Current.Contacts.Add(line);
                File.AppendAllLines(Path.Combine(Current.DataFolder, "contacts.txt"), new[] { line });
                Console.WriteLine("contact added: " + line);
            }
        }
    }
}
