// Stands in for the Xamarin.Essentials calls that hand over to another app (Launcher, Browser,
// PhoneDialer, Share, Vibration): the headless phone has no other apps, so it prints what would
// open and keeps the last one in DeviceActions for the phone and the tests to read.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// What the phone handed to another app (written only for the headless phone).
    /// </summary>
    public static class DeviceActions
    {
        /// <summary>The last thing opened, such as "dial: *5555" or "open: https://...".</summary>
        public static string Last { get; private set; }

        public static event Action<string> Opened;

        public static void Open(string what)
        {
            Last = what;
            // The headless phone shows what it is told; without it the console does.
            if (Opened == null)
                Console.WriteLine(what);
            else
                Opened(what);
        }
    }

    public static class Launcher
    {
        // The schemes an app on the headless phone answers to; it has no store app ("market").
        static readonly string[] schemes = { "http", "https", "tel", "mailto" };

        public static Task<bool> CanOpenAsync(string uri)
        {
            var colon = uri?.IndexOf(':') ?? -1;
            var scheme = colon > 0 ? uri.Substring(0, colon) : "";
            return Task.FromResult(Array.IndexOf(schemes, scheme.ToLowerInvariant()) >= 0);
        }

        public static Task OpenAsync(string uri)
        {
            if (string.IsNullOrWhiteSpace(uri))
                throw new ArgumentNullException(nameof(uri));
            DeviceActions.Open("open: " + uri);
            return Task.CompletedTask;
        }
    }

    public enum BrowserLaunchMode
    {
        External = 1
    }

    public class BrowserLaunchOptions
    {
        public BrowserLaunchMode LaunchMode { get; set; }
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri) => OpenAsync(uri, new BrowserLaunchOptions());

        public static Task OpenAsync(string uri, BrowserLaunchOptions options)
        {
            if (string.IsNullOrWhiteSpace(uri))
                throw new ArgumentNullException(nameof(uri));
            DeviceActions.Open("open: " + uri);
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
                throw new ArgumentNullException(nameof(number));
            DeviceActions.Open("dial: " + number);
        }
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string Uri { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));
            if (string.IsNullOrEmpty(request.Text) && string.IsNullOrEmpty(request.Uri))
                throw new ArgumentException("Both the text and the uri are empty.");
            var parts = new[] { request.Text, request.Uri };
            DeviceActions.Open("share: " + string.Join(" ", Array.FindAll(parts, p => !string.IsNullOrEmpty(p))));
            return Task.CompletedTask;
        }
    }

    public static class Vibration
    {
        public static void Vibrate(double duration)
        {
        }
    }
}
