/*
 * A text-only form of GradientButton, with bindable Command, CommandParameter and Text, that
 * copies Text onto TextLabel and on tap plays the same animation, then runs the command and raises
 * Clicked.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BeldaZo.Views.Common
{
	public partial class GradientButtonSec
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
			declaringType: typeof(GradientButtonSec),
			defaultValue: default(object));

		public object CommandParameter
		{
			get => GetValue(CommandParameterProperty);
			set => SetValue(CommandParameterProperty, value);
		}

		public static BindableProperty TextProperty = BindableProperty.Create(
			propertyName: "Text",
			returnType: typeof(string),
			declaringType: typeof(GradientButtonSec),
			defaultValue: string.Empty,
			propertyChanged: (bindable,value, newValue) =>
			{
				var view = (GradientButtonSec)bindable;
				// Going through the Text setter keeps bound and directly set text on one path, and
				// an equal value raises no further change.
				view.Text = (string)newValue;
			});

		public string Text
		{
			get => (string)GetValue(TextProperty);
			set
			{
				SetValue(TextProperty, value);
				TextLabel.Text = value;
				// Only non-blank text shows the label.
				if(!string.IsNullOrWhiteSpace(value))
					TextLabel.IsVisible = true;
			}
		}

		public GradientButtonSec()
		{
			InitializeComponent();
			var btnTapGestureRecognizer = new TapGestureRecognizer();
			btnTapGestureRecognizer.Tapped += (s, 
				e) =>
			{
				Device.BeginInvokeOnMainThread(async () =>
				{
					if(IsEnabled)
					{
						AnchorX = 0.48;
						AnchorY = 0.48;
						// Two 50 ms linear scales, to 0.8 and back to 1, give about 100 ms of
						// press feedback before the command runs.
						await ScaleTo(0.8, 50, Easing.Linear);
						await ScaleTo(1, 50, Easing.Linear);
						// Checked again because the control may have been disabled during the
						// animation.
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
