// Stand-in for BottomBar.XamarinForms' BottomBarPage: a TabbedPage whose tabs keep a fixed width.
using Xamarin.Forms;

namespace BottomBar.XamarinForms
{
    public class BottomBarPage : TabbedPage
    {
        public bool FixedMode { get; set; }
    }
}
