// Stands in for what the Xamarin.Forms Android platform (Forms.Init and its services) gives the
// shared code: the platform services, the screen's size, the system styles and a ticker with
// animations turned off (they jump to their end, as with the system's animations disabled).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace HeadlessPhone
{
    sealed class PhonePlatformServices : IPlatformServices
    {
        readonly PhoneLoop loop;
        readonly Action<string> tell;

        public PhonePlatformServices(PhoneLoop loop, Action<string> tell)
        {
            this.loop = loop;
            this.tell = tell;
        }

        public bool IsInvokeRequired => !loop.IsLoopThread;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => loop.Enqueue(action);

        public Ticker CreateTicker() => new PhoneTicker();

        // The app's assemblies: those of this phone's load context (see AppProcess).
        public Assembly[] GetAssemblies() => AssemblyLoadContext.GetLoadContext(GetType().Assembly).Assemblies.ToArray();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        // The Android sizes of the named fonts (Default, Micro, Small, Medium, Large, Body, Header,
        // Title, Subtitle, Caption), in device-independent units; inputs default to 18.
        static readonly double[] namedSizes = { 14, 10, 14, 17, 22, 16, 96, 24, 16, 12 };

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) =>
            size == NamedSize.Default && typeof(InputView).IsAssignableFrom(targetElementType) ? 18 : namedSizes[(int)size];

        public Color GetNamedColor(string name) => Color.Default;

        // The phone reaches no outside host: pictures by URL stay blank.
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(new MemoryStream());

        public IIsolatedStorageFile GetUserStoreForApplication() => new PhoneStorage();

        public void OpenUriAction(Uri uri) => Xamarin.Essentials.DeviceActions.Open("open: " + uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback) => loop.StartTimer(interval, callback);

        public void QuitApplication() => tell("the app quit");

        // No native views: a rough size from the text a view shows, 8 units a character on
        // 20-unit lines, so that layouts get plausible sizes.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var text = view.GetType().GetProperty("Text")?.GetValue(view) as string ?? "";
            var width = double.IsInfinity(widthConstraint) ? 360 : widthConstraint;
            var lines = Math.Max(1, Math.Ceiling(text.Length * 8 / Math.Max(width, 1)));
            var height = lines * 20 + (view is Button || view is InputView || view is Picker ? 28 : 0);
            return new SizeRequest(new Size(Math.Min(width, Math.Max(text.Length * 8, 40)), Math.Max(height, 40)));
        }
    }

    /// <summary>The app's file store (the image cache of UriImageSource): it keeps nothing.</summary>
    sealed class PhoneStorage : IIsolatedStorageFile
    {
        public Task CreateDirectoryAsync(string path) => Task.CompletedTask;

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(false);

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(false);

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(DateTimeOffset.MinValue);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(new MemoryStream());

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new MemoryStream());
    }

    /// <summary>A 1080 x 1920 screen at density 3, that is 360 x 640 units.</summary>
    sealed class PhoneDeviceInfo : Xamarin.Forms.Internals.DeviceInfo
    {
        public const double Width = 360, Height = 640, Density = 3;

        public override Size PixelScreenSize => new Size(Width * Density, Height * Density);
        public override Size ScaledScreenSize => new Size(Width, Height);
        public override double ScalingFactor => Density;
    }

    sealed class PhoneTicker : Ticker
    {
        public override bool SystemEnabled => false;

        protected override void EnableTimer()
        {
        }

        protected override void DisableTimer()
        {
        }
    }

    /// <summary>The styles Device.Styles names, as the Android platform gives them.</summary>
    sealed class PhoneSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            Style Text(double size, FontAttributes attributes = FontAttributes.None)
            {
                var style = new Style(typeof(Label));
                style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = size });
                style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = attributes });
                return style;
            }
            resources[Device.Styles.TitleStyleKey] = Text(24, FontAttributes.Bold);
            resources[Device.Styles.SubtitleStyleKey] = Text(16);
            resources[Device.Styles.BodyStyleKey] = Text(14);
            resources[Device.Styles.CaptionStyleKey] = Text(12);
            resources[Device.Styles.ListItemTextStyleKey] = Text(16);
            resources[Device.Styles.ListItemDetailTextStyleKey] = Text(14);
            return resources;
        }
    }
}
