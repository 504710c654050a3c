/*
 * Wraps a page in a NavigationPage with the app's bar colours: white title text on a dark blue bar
 * and a white page background. Every navigation stack built here shares that look.
 */
using Xamarin.Forms;

namespace BeldaZo.Helpers
{
    class NavigationPageHelper
    {

        public static NavigationPage Create (Page page)
        {
            NavigationPage navi = new NavigationPage(page);
            navi.BarTextColor = Color.White; //Color a la letra
            navi.BarBackgroundColor = Color.FromHex("#000276"); //Color al fondo
            navi.BackgroundColor = Color.White;
            return navi;
        }
    }
}
