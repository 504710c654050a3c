/*
 * Starts the Android host for the Xamarin.Forms app and keeps it running. OnCreate sets the theme,
 * creates the notification channel, initializes Forms and its plugins, loads the shared App, fills
 * platform settings and then asks for any runtime permissions still missing. The answers come back
 * through OnRequestPermissionsResult, which passes them on to the permission plugins. Because the
 * launch mode is single task, later launches reach the running activity through OnNewIntent, where
 * the notification count and badge are cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Firebase.Messaging;

using FFImageLoading.Forms.Droid;
using ImageCircle.Forms.Plugin.Droid;
using BeldaZo.Entities;
using Plugin.Badge;
using Plugin.CurrentActivity;
using Plugin.DeviceInfo;
using Plugin.Permissions;
using Plugin.VersionTracking;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps.Android;
using ZXing.Net.Mobile.Android;

namespace BeldaZo.Droid
{
    [Activity(Label = "Bridera Home", Icon = "@drawable/icon", Theme = "@style/Theme.Splash", MainLauncher = true, LaunchMode = Android.Content.PM.LaunchMode.SingleTask, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        /// <summary>
        /// Holds the activity from its last OnCreate so code outside it can reach it, and stays
        /// null until the first OnCreate runs.
        /// </summary>
        public static MainActivity instance = null;
        public static MainActivity CurrentActivity
        {
            get => instance;
        }

        protected override void OnCreate(Bundle bundle)
        {
            // Set first so that plugins initialized below can already reach the activity through
            // the static property.
            instance = this;

            this.Window.RequestFeature(WindowFeatures.ActionBar);
            // Swaps the splash theme from the Activity attribute for the main theme before
            // base.OnCreate inflates any views.
            base.SetTheme(Resource.Style.MainTheme);
            // The tab and toolbar layouts must be assigned before base.OnCreate, which reads them
            // while building the Forms chrome.
            Xamarin.Forms.Platform.Android.FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
            Xamarin.Forms.Platform.Android.FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);

            // From Android 8 a notification is shown only on a channel that the app has created.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var notificationChannelId = GetString(Resource.String.notification_channel_id);
                ((NotificationManager)GetSystemService(NotificationService)).CreateNotificationChannel(new NotificationChannel(notificationChannelId, notificationChannelId, NotificationImportance.Default));
            }

            CachedImageRenderer.Init();
            // Forms must be initialized before LoadApplication creates the shared App below.
            Xamarin.Forms.Forms.Init(this, bundle);

            ImageCircleRenderer.Init();
            Xamarin.FormsGoogleMaps.Init(this, bundle);

            CrossVersionTracking.Current
                                .Track();

            CrossCurrentActivity.Current.Init(this, bundle);

            ZXing.Net.Mobile.Forms.Android.Platform.Init();

            DependencyService.Register<Helpers.Share>();

            CarouselView.FormsPlugin.Android.CarouselViewRenderer.Init();
            LoadApplication(new App());
            Settings.Platform = 5;//android
           
            Settings.GooglePlacesApiKey = "YOUR_GOOGLE_PLACES_API_KEY&language=es&region=MX";

            // Generated only when empty and saved in Settings, so the same id is kept on later
            // launches.
            if (string.IsNullOrWhiteSpace(Settings.DeviceId))
            {
                Settings.DeviceId = CrossDeviceInfo.Current.GenerateAppId(true);
            }
            // Runs after LoadApplication, and CheckPermissions comes last so the permission prompt
            // appears once the app is loaded.
            Xamarin.Essentials.Platform.Init(this, bundle);
            CheckPermissions();
        }

        private void CheckPermissions()
        {
            int os = CrossDeviceInfo.Current.VersionNumber.Major;
            // Runtime permissions start with Android 6, and earlier versions grant them at install
            // time.
            if (os >= 6)
            {
                List<string> permissionsRequest = new List<string>();

                if (this.CheckSelfPermission(Android.Manifest.Permission.Camera) != Permission.Granted)
                {
                    permissionsRequest.Add(Android.Manifest.Permission.Camera);
                }

                if (this.CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation) != Permission.Granted)
                {
                    permissionsRequest.Add(Android.Manifest.Permission.AccessFineLocation);
                }

                if (this.CheckSelfPermission(Android.Manifest.Permission.AccessCoarseLocation) != Permission.Granted)
                {
                    permissionsRequest.Add(Android.Manifest.Permission.AccessCoarseLocation);
                }

                if (this.CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) != Permission.Granted)
                {
                    permissionsRequest.Add(Android.Manifest.Permission.WriteExternalStorage);
                }

                if (this.CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) != Permission.Granted)
                {
                    permissionsRequest.Add(Android.Manifest.Permission.ReadExternalStorage);
                }

                if (permissionsRequest.Any())
                {
                    // Asks only for the permissions not yet granted, with request code 1. If every
                    // permission is already granted the list is empty and no prompt appears.
                    ActivityCompat.RequestPermissions(this, permissionsRequest.ToArray(), 1);
                }
            }
        }

        protected override async void OnNewIntent(Intent intent)
        {
            try
            {
                base.OnNewIntent(intent);
                // A missing extra becomes an empty string, so the values below are never null.
                string parameters = intent.GetStringExtra("parameters") ?? string.Empty;
                string pageToOpen = intent.GetStringExtra("pageToOpen") ?? string.Empty;
                string title = intent.GetStringExtra("title") ?? string.Empty;
                string message = intent.GetStringExtra("message") ?? string.Empty;
                // A notificacion extra that is not a number makes Convert.ToInt64 throw. The empty
                // catch then swallows it, so the badge reset below is skipped for that intent.
                long notificationsCount = intent.GetStringExtra("notificacion") == null ? 0 : Convert.ToInt64(intent.GetStringExtra("notificacion"));

                if (pageToOpen != null)
                {
                    Settings.Notificaciones = 0;
                    CrossBadge.Current.SetBadge(0);
                }
            }
            catch (Exception)
            {
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Xamarin.Essentials and the Permissions plugin each wait on their own permission
            // requests, so both must see every result.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            PermissionsHandler.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
