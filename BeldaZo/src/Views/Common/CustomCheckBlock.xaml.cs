/*
 * Grid-based check control whose bindable Checked state drives an icon label: checked shows a
 * circled check on a translucent dark background, unchecked a plain check on transparent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BeldaZo.Views.Shared;

namespace BeldaZo.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomCheckBlock : Grid
    {
        /// <summary>
        /// Defaults to false and binds two-way, so changes made here flow back to the bound source.
        /// </summary>
        public static BindableProperty CheckedProperty =BindableProperty.Create(nameof(Checked), typeof(bool), typeof(CustomCheckBlock), false, BindingMode.TwoWay);

        public CustomCheckBlock()
        {
            InitializeComponent();

            // Matches the icon to the default unchecked state before any value arrives.
            Icono.Text = Icon.FACheck;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(Checked))
            {
                // Bindings write through SetValue and skip the setter, so reassigning runs the
                // icon update; the repeated SetValue stores an equal value, raising no new change.
                Checked = Checked;
            }
        }

        public bool Checked
        {
            get => (bool)GetValue(CheckedProperty);
            set
            {
                SetValue(CheckedProperty, value);
                if (value == true)
                {
                    // Requires the application resources to hold this key as a Color.
                    Icono.BackgroundColor = (Color)Application.Current.Resources["TranslucidBlack"];
                    Icono.Text = Icon.FACheckCircle;
                }
                else
                {
                    Icono.BackgroundColor = Color.Transparent;
                    Icono.Text = Icon.FACheck;
                }
                
            }
        }
    }
}
