using Android.Graphics;
using BeldaZo.Droid.Renderers;
using BeldaZo.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRendererAttribute(typeof(Underlined), typeof(UnderlinedRenderer))]
namespace BeldaZo.Droid.Renderers
{
  public class UnderlinedRenderer : LabelRenderer
  {

    protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
    {
      base.OnElementChanged(e);

      if (Control != null)
      {
        if (Element != null)
        {
          // Underline is added to the paint flags already set. IsUnderlined is read only at
          // attach, so later changes are not picked up.
          if (((Underlined)Element).IsUnderlined)
            Control.PaintFlags |= PaintFlags.UnderlineText;
        }
      }
    }
  }
}
