using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BeldaZo.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeLabelNavigation : ContentView
    {
        /// <summary>
        /// The menu icon sends "Home", which RootPage answers by opening the side menu.
        /// </summary>
        public HomeLabelNavigation()
        {
            InitializeComponent();
            MenuIcon.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => MessagingCenter.Send(this, "Home"))
            });
        }
    }
}
