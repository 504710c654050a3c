using Xamarin.Forms;

namespace BeldaZo.Views.Shared
{
    /// <summary>
    /// A label the Android renderer ellipsizes after MaxLines lines.
    /// </summary>
    public class MultipleLineLabel : Label
    {
    }
}
