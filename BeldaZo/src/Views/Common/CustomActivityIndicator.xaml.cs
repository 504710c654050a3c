/*
 * Wraps an activity indicator and keeps its IsRunning equal to the view's IsVisible, so hiding the
 * overlay also stops the animation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BeldaZo.Views.Common
{
    /// <summary>
    /// Busy overlay: the indicator runs while the overlay is visible.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomActivityIndicator : ContentView
    {
        public CustomActivityIndicator()
        {
            InitializeComponent();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Indicator is still null if a property changes before InitializeComponent has created
            // it.
            if (propertyName == nameof(IsVisible) && Indicator != null)
            {
                Indicator.IsRunning = IsVisible;
            }
        }
    }
}
