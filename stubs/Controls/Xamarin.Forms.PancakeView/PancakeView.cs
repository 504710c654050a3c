// Stand-in for Xamarin.Forms.PancakeView: a ContentView with the corner and shadow settings.
namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
        public double CornerRadius { get; set; }
        public bool HasShadow { get; set; }
    }
}
