// Stand-in for Plugin.VersionTracking: Track records the version of the app head that calls it in
// the settings store, and CurrentVersion reads it back.
using System.Reflection;
using System.Runtime.CompilerServices;
using Plugin.Settings;
using Plugin.VersionTracking.Abstractions;

namespace Plugin.VersionTracking.Abstractions
{
    public interface IVersionTracking
    {
        string CurrentVersion { get; }
        void Track();
    }
}

namespace Plugin.VersionTracking
{
    public static class CrossVersionTracking
    {
        public static IVersionTracking Current { get; } = new Tracking();

        class Tracking : IVersionTracking
        {
            const string Key = "VersionTracking.CurrentVersion";

            public string CurrentVersion => CrossSettings.Current.GetValueOrDefault(Key, "", null);

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Track()
            {
                var version = Assembly.GetCallingAssembly().GetName().Version.ToString();
                CrossSettings.Current.AddOrUpdateValue(Key, version, null);
            }
        }
    }
}
