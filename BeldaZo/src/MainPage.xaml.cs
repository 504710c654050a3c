/*
 * Code-behind for MainPage; it only loads the layout defined in XAML.
 */
namespace BeldaZo
{
	public partial class MainPage
	{
		public MainPage()
		{
			InitializeComponent();
		}
	}
}
