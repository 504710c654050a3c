// Stand-in for FFImageLoading.Forms' CachedImage: a plain Forms Image (no renderer draws here).
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public bool FadeAnimationEnabled { get; set; }
    }
}
