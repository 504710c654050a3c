/*
 * A Label subclass that adds a bindable IsUnderlined flag, false by default and registered with
 * one-way binding mode. This class only stores the flag.
 */
using Xamarin.Forms;

namespace BeldaZo.Views.Common
{
    public class Underlined : Label
    {
        /// <summary>
        /// Registered under the name nameof(IsUnderlined), which is the name bindings and styles
        /// use for this property.
        /// </summary>
        public static readonly BindableProperty IsUnderlineProperty
            = BindableProperty.Create(nameof(IsUnderlined), typeof(bool), typeof(Underlined), false, BindingMode.OneWay);

        public bool IsUnderlined
        {
            get
            {
                return (bool)GetValue(IsUnderlineProperty);
            }
            set
            {
                SetValue(IsUnderlineProperty, value);
            }
        }
    }
}
