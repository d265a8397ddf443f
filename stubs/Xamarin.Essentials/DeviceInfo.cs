// Stands in for the Xamarin.Essentials device information (DeviceInfo, DeviceDisplay, AppInfo,
// VersionTracking, Connectivity): the headless phone's fixed identity, an Android phone that is
// always online.
using System;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Only Android and iOS exist in this stub, where Xamarin.Essentials defines more platforms; a
    /// default value has a null name, which prints as "".
    /// </summary>
    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string name;

        DevicePlatform(string name) => this.name = name;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public bool Equals(DevicePlatform other) => name == other.name;
        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);
        public override int GetHashCode() => name == null ? 0 : name.GetHashCode();
        public override string ToString() => name ?? "";

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public enum DeviceType
    {
        Physical = 1,
        Virtual = 2
    }

    public static class DeviceInfo
    {
        public static string Model => "Headless Phone";
        public static string Manufacturer => "AlneTra";
        public static string VersionString => "11";
        public static DevicePlatform Platform => DevicePlatform.Android;
        public static DeviceType DeviceType => DeviceType.Physical;
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        /// <summary>Width in pixels.</summary>
        public double Width { get; }
        /// <summary>Height in pixels.</summary>
        public double Height { get; }
        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo { get; } = new DisplayInfo(1080, 1920, 3);
    }

    public static class AppInfo
    {
        public static string VersionString => "1.0.0";

        public static void ShowSettingsUI() => DeviceActions.Open("settings: app settings");
    }

    public static class VersionTracking
    {
        /// <summary>
        /// Records nothing, unlike Xamarin.Essentials, which keeps the version history in
        /// preferences; CurrentVersion here just echoes the fixed AppInfo version.
        /// </summary>
        public static void Track()
        {
        }

        public static string CurrentVersion => AppInfo.VersionString;
    }

    public enum NetworkAccess
    {
        Internet = 4
    }

    public static class Connectivity
    {
        /// <summary>
        /// Always Internet, where Xamarin.Essentials reports the current connection and can give
        /// None or Local.
        /// </summary>
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }
}
