// Stand-ins of the Android halves of the plugins that MainActivity initializes: CurrentActivity,
// Permissions, ZXing.Net.Mobile, FFImageLoading, ImageCircle, CarouselView, GoogleMaps and
// Xamarin.Essentials. Their renderers draw nothing here, so there is nothing to initialize.
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public static class CrossCurrentActivity
    {
        public static CurrentActivityImplementation Current { get; } = new CurrentActivityImplementation();
    }

    public class CurrentActivityImplementation
    {
        public Activity Activity { get; set; }

        /// <summary>
        /// Only stores the activity here, whereas the plugin's Init also registers activity
        /// lifecycle callbacks so that Activity follows the activity that is resumed.
        /// </summary>
        public void Init(Activity activity, Bundle bundle) => Activity = activity;
    }
}

namespace Plugin.Permissions
{
    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
    }
}

namespace ZXing.Net.Mobile.Forms.Android
{
    public static class Platform
    {
        public static void Init() { }
    }
}

namespace ZXing.Net.Mobile.Android
{
    public static class PermissionsHandler
    {
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
    }
}

namespace FFImageLoading.Forms.Droid
{
    public static class CachedImageRenderer
    {
        public static void Init() { }
    }
}

namespace ImageCircle.Forms.Plugin.Droid
{
    public static class ImageCircleRenderer
    {
        public static void Init() { }
    }
}

namespace CarouselView.FormsPlugin.Android
{
    public static class CarouselViewRenderer
    {
        public static void Init() { }
    }
}

namespace Xamarin
{
    public static class FormsGoogleMaps
    {
        public static void Init(Activity activity, Bundle bundle) { }
    }
}

namespace Xamarin.Forms.GoogleMaps.Android
{
    /// <summary>The namespace of the map's Android renderers.</summary>
    public static class MapRenderers { }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void Init(Activity activity, Bundle bundle) { }

        /// <summary>
        /// Does nothing here, while Xamarin.Essentials uses this call to complete pending
        /// permission requests.
        /// </summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
    }
}
