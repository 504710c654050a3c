using BeldaZo.Droid.Renderers;
using BeldaZo.Views.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRendererAttribute(typeof(FontAwesomeIcon), typeof(FontAwesomeIconRenderer))]
namespace BeldaZo.Droid.Renderers
{
  public class FontAwesomeIconRenderer : LabelRenderer
  {
    protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
    {
      base.OnElementChanged(e);

      // This renderer is exported for FontAwesomeIcon. The typeface is set only on the first
      // attach, so a later element swap keeps it.
      if (e.OldElement == null)
      {
                Control.Typeface = Android.Graphics.Typeface.CreateFromAsset(Forms.Context.Assets, $"FontAwesome.ttf");
      }
    }
  }
}
