/*
 * XAML-defined view for menu group headers; its constructor only loads the markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BeldaZo.Views.Navigation.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainMenuGroupHeaderTemplate : ContentView
	{
		public MainMenuGroupHeaderTemplate ()
		{
			InitializeComponent ();
		}
	}
}
