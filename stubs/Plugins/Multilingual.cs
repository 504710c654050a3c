// Stand-in for Plugin.Multilingual: the device language is the process's current UI culture.
using System.Globalization;
using Plugin.Multilingual.Abstractions;

namespace Plugin.Multilingual.Abstractions
{
    public interface IMultilingual
    {
        CultureInfo CurrentCultureInfo { get; }
        CultureInfo DeviceCultureInfo { get; }
    }
}

namespace Plugin.Multilingual
{
    public static class CrossMultilingual
    {
        public static IMultilingual Current { get; } = new Multilingual();

        class Multilingual : IMultilingual
        {
            public CultureInfo CurrentCultureInfo => CultureInfo.CurrentUICulture;
            /// <summary>
            /// Follows CurrentUICulture, unlike the plugin, which reports the device's own culture.
            /// </summary>
            public CultureInfo DeviceCultureInfo => CultureInfo.CurrentUICulture;
        }
    }
}
