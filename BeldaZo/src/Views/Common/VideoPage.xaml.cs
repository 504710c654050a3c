/*
 * A page without a navigation bar that receives a video location string and assigns it as a Uri to
 * the Media element declared in its XAML.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BeldaZo.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoPage : ContentPage
    {
        string _video = "";

        public VideoPage(string video)
        {
            // Applied before InitializeComponent.
            NavigationPage.SetHasNavigationBar(this , false);
            InitializeComponent();
            _video = video;
            // Not awaited; the body contains no await and runs to completion during this call.
            SetSource();
        }

        public async Task SetSource()
        {
            // A relative string such as "video.mp4" makes new Uri throw UriFormatException.
            // Because the method is async, that exception ends up in the returned Task.
            Media.Source = new Uri(_video);
        }
    }
}
