using Xamarin.Forms;

namespace BeldaZo.Views.Shared
{
    /// <summary>
    /// A label drawn in the FontAwesome font; its Text is one of the glyphs of Icon.
    /// </summary>
    public class FontAwesomeIcon : Label
    {
        public FontAwesomeIcon()
        {
            FontFamily = "FontAwesome";
        }
    }
}
