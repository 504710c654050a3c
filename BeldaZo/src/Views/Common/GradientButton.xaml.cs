/*
 * A tappable button control whose text, icon glyph and icon size are bindable properties copied
 * onto the TextLabel and FaIcon elements from its XAML. Each property's change callback calls the
 * matching CLR setter, which stores the value and updates the element, so bound and directly set
 * values take the same path. A tap on an enabled button plays a short shrink-and-restore
 * animation, then runs Command with CommandParameter and raises Clicked.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BeldaZo.Views.Common
{
	public partial class GradientButton
	{
		public static readonly BindableProperty CommandProperty = BindableProperty.Create(
			propertyName: nameof(Command),
			returnType: typeof(ICommand),
			declaringType: typeof(GradientButton),
			defaultValue: default(ICommand));

		public event EventHandler Clicked;

		public ICommand Command
		{
			get => (ICommand)GetValue(CommandProperty);
			set => SetValue(CommandProperty, value);
		}

		public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(
			propertyName: nameof(CommandParameter),
			returnType: typeof(object),
			declaringType: typeof(GradientButton),
			defaultValue: default(object));

		public object CommandParameter
		{
			get => GetValue(CommandParameterProperty);
			set => SetValue(CommandParameterProperty, value);
		}

		public static BindableProperty TextProperty = BindableProperty.Create(
			propertyName: "Text",
			returnType: typeof(string),
			declaringType: typeof(GradientButton),
			defaultValue: string.Empty,
			propertyChanged: (bindable,value, newValue) =>
			{
				var view = (GradientButton)bindable;
				// Calling the setter runs SetValue again with the same value, which raises no
				// further change, so the callback runs only once.
				view.Text = (string)newValue;
			});

		public string Text
		{
			get => (string)GetValue(TextProperty);
			set
			{
				SetValue(TextProperty, value);
				TextLabel.Text = value;
				// The label becomes visible once it gets non-blank text; blank text leaves its
				// visibility unchanged.
				if(!string.IsNullOrWhiteSpace(value))
					TextLabel.IsVisible = true;
			}
		}

		public static BindableProperty IconTextProperty = BindableProperty.Create(
			propertyName: "IconText",
			returnType: typeof(string),
			declaringType: typeof(GradientButton),
			defaultValue: string.Empty,
			propertyChanged: (bindable, value, newValue) =>
			{
				var view = (GradientButton)bindable;
				view.IconText = (string)newValue;
			});

		public string IconText
		{
			get => (string)GetValue(IconTextProperty);
			set
			{
				SetValue(IconTextProperty, value);
				FaIcon.Text = value;
				if (!string.IsNullOrWhiteSpace(value))
					FaIcon.IsVisible = true;
			}
		}

		public static BindableProperty IconFontSizeProperty = BindableProperty.Create(
			propertyName: "IconFontSize",
			returnType: typeof(double),
			declaringType: typeof(GradientButton),
			defaultValue: 14d,
			propertyChanged: (bindable, value, newValue) =>
			{
				var view = (GradientButton)bindable;
				view.IconFontSize = (double)newValue;
			});

		public double IconFontSize
		{
			get => (double)GetValue(IconFontSizeProperty);
			set
			{
				SetValue(IconFontSizeProperty, value);
				FaIcon.FontSize = value;
			}
		}

		public GradientButton()
		{
			InitializeComponent();
			var btnTapGestureRecognizer = new TapGestureRecognizer();
			btnTapGestureRecognizer.Tapped += (s, 
				e) =>
			{
				// The animation is awaited, so the whole tap response runs as an async lambda on
				// the main thread.
				Device.BeginInvokeOnMainThread(async () =>
				{
					if(IsEnabled)
					{
						// With the anchor near the centre, the scale to 0.8 and back, 50 ms each
						// and about 100 ms in all, shrinks the button towards its middle.
						AnchorX = 0.48;
						AnchorY = 0.48;
						await ScaleTo(0.8, 50, Easing.Linear);
						await ScaleTo(1, 50, Easing.Linear);
						// IsEnabled is checked again because it can change during the animation;
						// Clicked is still raised whenever the first check passed.
						if (Command != null && IsEnabled)
						{
							Command.Execute(CommandParameter);
						}
						Clicked?.Invoke(this, EventArgs.Empty);
					}
				});
			};
			GestureRecognizers.Add(btnTapGestureRecognizer);
		}
	}
}
