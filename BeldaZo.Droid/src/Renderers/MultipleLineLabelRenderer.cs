using Android.Text;
using Android.Views;
using BeldaZo.Droid.Renderers;
using BeldaZo.Views.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRendererAttribute(typeof(MultipleLineLabel), typeof(MultipleLineLabelRenderer))]
namespace BeldaZo.Droid.Renderers
{
  public class MultipleLineLabelRenderer : LabelRenderer
  {
    protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
    {
      base.OnElementChanged(e);

      if (Control != null && e.OldElement == null)
      {
        // The line limit is read from the element on every layout pass, so a changed MaxLines
        // applies after the next layout. It is set only when it changed, since setting it asks
        // for another layout. One handler serves every element the renderer gets.
        Control.LayoutChange += (object s, LayoutChangeEventArgs arg) =>
        {
          Control.Ellipsize = TextUtils.TruncateAt.End;
          if (Control.MaxLines != Element.MaxLines)
            Control.SetMaxLines(Element.MaxLines);
        };
      }
    }
  }
}
