/*
 * Shows, in the WebViewView control, a web page whose address is built by putting the given
 * idInmueble into a fixed URL pattern, with the navigation bar hidden.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BeldaZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebViewPage : ContentPage
    {
        /// <summary>
        /// Shows the web site's page of the property.
        /// </summary>
        public WebViewPage(long idInmueble)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            WebViewView.Source = new UrlWebViewSource
            {
                Url = string.Format("https://files.example/inmuebles/{0}", idInmueble)
            };
        }
    }
}
