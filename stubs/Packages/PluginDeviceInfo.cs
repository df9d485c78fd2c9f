// Stand-in for the Plugin.DeviceInfo package (not served by any registry): the device's facts, read from the OS.
using System;
using System.Runtime.InteropServices;
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo.Abstractions
{
    public enum Platform
    {
        Unknown,
        Android,
        iOS,
        WindowsPhone,
        Windows,
        WindowsTablet,
        SurfaceHub,
        Xbox,
        IoT,
        UWP,
        macOS,
        tvOS,
        watchOS
    }

    public interface IDeviceInfo
    {
        string Model { get; }
        string Manufacturer { get; }
        string Version { get; }
        Platform Platform { get; }
    }
}

namespace Plugin.DeviceInfo
{
    public class DeviceInfoImplementation : IDeviceInfo
    {
        public string Model { get { return Environment.MachineName; } }
        public string Manufacturer { get { return RuntimeInformation.OSDescription; } }
        public string Version { get { return Environment.OSVersion.Version.ToString(); } }
        /// <summary>
        /// Always Android in this stub, whatever the OS; the plugin reports the platform the app
        /// actually runs on.
        /// </summary>
        public Platform Platform { get { return Platform.Android; } }
    }

    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new DeviceInfoImplementation();
    }
}
