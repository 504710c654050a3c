// Stand-in for Plugin.DeviceInfo: the stand-in device runs Android 9 and makes new unique ids.
using System;

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static DeviceInfo Current { get; } = new DeviceInfo();
    }

    public class DeviceInfo
    {
        public Version VersionNumber { get; } = new Version(9, 0);

        public string GenerateAppId(bool usingPhoneId = false, string prefix = null, string suffix = null)
            => prefix + Guid.NewGuid().ToString("N") + suffix;
    }
}
