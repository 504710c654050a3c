/*
 * Shows the about screen without a navigation bar and writes the installed app version, read
 * through the version-tracking plugin, into LblVersion after a "v", for example v1.2.0.
 */
using Plugin.VersionTracking;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BeldaZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            LblVersion.Text = "v" + CrossVersionTracking.Current.CurrentVersion;
        }
    }
}
