using System.Threading.Tasks;
using Xamarin.Forms;

namespace BeldaZo.Views.Common
{
    /// <summary>
    /// Root of the gradient buttons: a grid that animates its own scale when pressed.
    /// </summary>
    public class BotonBase : Grid
    {
        protected Task<bool> ScaleTo(double scale, uint length, Easing easing)
        {
            return ViewExtensions.ScaleTo(this, scale, length, easing);
        }
    }
}
