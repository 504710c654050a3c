/*
 * A 24-by-24 frame with corner radius 12, so it is drawn as a circle holding one centered label.
 * Each bindable property pushes its new value into the view from its propertyChanged callback.
 * BadgeText and BadgeTextColor go to the inner label, and BadgeBackgroundColor goes to the frame's
 * own BackgroundColor.
 */
using Xamarin.Forms;

namespace BeldaZo.Views.Common
{
    /// <summary>
    /// A small round label.
    /// </summary>
    public class Badge : Frame
    {
        /// <summary>
        /// propertyChanged runs only when a value changes, so the defaults given in these three
        /// properties reach the view only once a different value is set.
        /// </summary>
        public static readonly BindableProperty BadgeTextProperty =
            BindableProperty.Create(nameof(BadgeText), typeof(string), typeof(Badge), string.Empty,
                propertyChanged: (b, o, n) => ((Badge)b)._label.Text = (string)n);

        public static readonly BindableProperty BadgeTextColorProperty =
            BindableProperty.Create(nameof(BadgeTextColor), typeof(Color), typeof(Badge), Color.White,
                propertyChanged: (b, o, n) => ((Badge)b)._label.TextColor = (Color)n);

        public static readonly BindableProperty BadgeBackgroundColorProperty =
            BindableProperty.Create(nameof(BadgeBackgroundColor), typeof(Color), typeof(Badge), Color.Default,
                propertyChanged: (b, o, n) => ((Badge)b).BackgroundColor = (Color)n);

        readonly Label _label = new Label { FontSize = 10, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };

        public Badge()
        {
            // Zero padding and no shadow let the label fill the whole circle.
            Padding = 0;
            HasShadow = false;
            CornerRadius = 12;
            HeightRequest = 24;
            WidthRequest = 24;
            Content = _label;
        }

        public string BadgeText
        {
            get => (string)GetValue(BadgeTextProperty);
            set => SetValue(BadgeTextProperty, value);
        }

        public Color BadgeTextColor
        {
            get => (Color)GetValue(BadgeTextColorProperty);
            set => SetValue(BadgeTextColorProperty, value);
        }

        public Color BadgeBackgroundColor
        {
            get => (Color)GetValue(BadgeBackgroundColorProperty);
            set => SetValue(BadgeBackgroundColorProperty, value);
        }
    }
}
