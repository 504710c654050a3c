// The start: does the Android host's part on the stand-in device and launches MainActivity, the
// app's real entry point, then prints the page the app shows. Argument: the back end's address.
using System;
using System.Linq;
using Android.Host;
using BeldaZo.Droid;
using BeldaZo.Entities;
using BeldaZo.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

var address = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
Settings.TokenUri = address + "token";
Settings.ApiUri = address + "Api/";

using (var device = new AndroidDevice(AppContext.BaseDirectory))
{
    device.Launch(typeof(MainActivity).Assembly);
    device.Until(() => AppPlatform.Current?.Top != null);
    System.Threading.Thread.Sleep(500);
    device.Run(() =>
    {
        var page = AppPlatform.Current.Top;
        Console.WriteLine("Page: " + page.GetType().Name);
        foreach (var element in Descendants(page))
        {
            switch (element)
            {
                case Label label when !string.IsNullOrWhiteSpace(label.Text) && label.IsVisible:
                    Console.WriteLine("  Label: " + label.Text);
                    break;
                case GradientButton button:
                    Console.WriteLine("  Button: " + button.Text);
                    break;
                case GradientButtonSec button:
                    Console.WriteLine("  Button: " + button.Text);
                    break;
            }
        }
    });
}

// A button's own label is printed as the button.
static System.Collections.Generic.IEnumerable<Element> Descendants(Element element)
    => new[] { element }.Concat(element is BotonBase ? Enumerable.Empty<Element>() : ((IElementController)element).LogicalChildren.SelectMany(Descendants));
