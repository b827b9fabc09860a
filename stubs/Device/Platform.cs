// Stands in for what Xamarin.Forms.Forms.Init(activity) sets up on Android: Forms' platform
// services (RuntimePlatform "Android", the main thread's dispatcher, timers, the animation ticker,
// OpenUri, named font sizes), the device info and idiom, and the system resources and properties
// store that Application asks DependencyService for. Nothing is measured or drawn.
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
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using FormsDevice = Xamarin.Forms.Device;

namespace SELRIREN.Stubs.Device
{
    sealed class PlatformServices : IPlatformServices
    {
        internal static readonly HttpClient Http = new HttpClient();
        readonly Phone _phone;

        public PlatformServices(Phone phone)
        {
            _phone = phone;
        }

        MainLoop Loop => _phone.MainLoop;

        public bool IsInvokeRequired => !Loop.IsMainThread;

        public string RuntimePlatform => FormsDevice.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => Loop.Post(action);

        public Ticker CreateTicker() => new LoopTicker(Loop);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        /// <summary>Android's sizes in scaled pixels.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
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

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Http.GetStreamAsync(uri);

        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStore(Path.Combine(Phone.DataFolder, "isolated"));

        public void OpenUriAction(Uri uri) => _phone.Print("opened " + uri.OriginalString);

        public void StartTimer(TimeSpan interval, Func<bool> callback) => Loop.StartTimer(interval, callback);

        public void QuitApplication() => _phone.Quit();

        /// <summary>Nothing is measured here: every native view is of no size.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
    }

    /// <summary>
    /// The animation ticker: a tick on the main thread every 16 ms while animations run. A running
    /// animation is work that the idle wait waits for, however late its ticks come.
    /// </summary>
    sealed class LoopTicker : Ticker
    {
        readonly MainLoop _loop;
        Timer _timer;
        IDisposable _busy;
        int _queued;

        public LoopTicker(MainLoop loop)
        {
            _loop = loop;
        }

        protected override void EnableTimer()
        {
            _busy = _busy ?? _loop.Busy();
            _timer?.Dispose();
            _timer = new Timer(_ =>
            {
                if (Interlocked.Exchange(ref _queued, 1) == 1) return;
                _loop.Post(() =>
                {
                    Interlocked.Exchange(ref _queued, 0);
                    SendSignals();
                });
            }, null, 16, 16);
        }

        protected override void DisableTimer()
        {
            _timer?.Dispose();
            _timer = null;
            _busy?.Dispose();
            _busy = null;
        }
    }

    /// <summary>A portrait phone of 360 by 640 scaled pixels at 3 pixels each.</summary>
    sealed class PhoneInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    /// <summary>The system styles (Device.Styles) that Application merges into its resources.</summary>
    sealed class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            Style Text(double size) => new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = size } } };
            return new ResourceDictionary
            {
                [FormsDevice.Styles.TitleStyleKey] = Text(24),
                [FormsDevice.Styles.SubtitleStyleKey] = Text(16),
                [FormsDevice.Styles.BodyStyleKey] = Text(16),
                [FormsDevice.Styles.CaptionStyleKey] = Text(12),
                [FormsDevice.Styles.ListItemTextStyleKey] = Text(16),
                [FormsDevice.Styles.ListItemDetailTextStyleKey] = Text(14),
            };
        }
    }

    /// <summary>Application.Properties, kept for the life of the process.</summary>
    sealed class PropertiesStore : IDeserializer
    {
        IDictionary<string, object> _saved = new Dictionary<string, object>();

        public Task<IDictionary<string, object>> DeserializePropertiesAsync() =>
            Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>(_saved));

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            _saved = new Dictionary<string, object>(properties);
            return Task.CompletedTask;
        }
    }

    /// <summary>The app's private storage (Forms caches downloaded images in it): a folder.</summary>
    sealed class FolderStore : IIsolatedStorageFile
    {
        readonly string _root;

        public FolderStore(string root)
        {
            _root = root;
            Directory.CreateDirectory(root);
        }

        string Full(string path) => Path.Combine(_root, path.TrimStart('/', '\\'));

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }
}
