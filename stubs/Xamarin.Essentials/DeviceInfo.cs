// Stand-in for Xamarin.Essentials (DeviceInfo, DevicePlatform, AppInfo): plain values of an Android device.
using System;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static DevicePlatform Platform { get; set; } = DevicePlatform.Android;
        public static Version Version { get; set; } = new Version(11, 0);
        public static string VersionString => Version.ToString();
        public static string Name { get; set; } = Environment.MachineName;
        public static string Manufacturer { get; set; } = "Generic";
        public static string Model { get; set; } = "Host";
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string _name;

        private DevicePlatform(string name)
        {
            _name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public bool Equals(DevicePlatform other) => _name == other._name;
        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);
        public override int GetHashCode() => _name?.GetHashCode() ?? 0;
        public override string ToString() => _name ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public static class AppInfo
    {
        public static string VersionString { get; set; } = "1.0.0";
        public static string BuildString { get; set; } = "1";
    }
}
