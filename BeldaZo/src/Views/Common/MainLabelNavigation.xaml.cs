/*
 * Header bar for pages, with bindable text and flags that its XAML reads. Tapping the back icon
 * runs Cerrar. Cerrar climbs the parent chain to the page that holds the header. If IsModal is set
 * and that page is on the modal stack, it pops the modal page; otherwise it pops the navigation
 * stack when there is more than one page on it.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BeldaZo.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainLabelNavigation : ContentView
    {
        public static readonly BindableProperty LabelTextProperty =
            BindableProperty.Create(nameof(LabelText), typeof(string), typeof(MainLabelNavigation), string.Empty);

        public static readonly BindableProperty IsModalProperty =
            BindableProperty.Create(nameof(IsModal), typeof(bool), typeof(MainLabelNavigation), false);

        public static readonly BindableProperty IsVisibleMenuProperty =
            BindableProperty.Create(nameof(IsVisibleMenu), typeof(bool), typeof(MainLabelNavigation), false);

        public static readonly BindableProperty IsMapProperty =
            BindableProperty.Create(nameof(IsMap), typeof(bool), typeof(MainLabelNavigation), false);

        public string LabelText
        {
            get => (string)GetValue(LabelTextProperty);
            set => SetValue(LabelTextProperty, value);
        }

        public bool IsModal
        {
            get => (bool)GetValue(IsModalProperty);
            set => SetValue(IsModalProperty, value);
        }

        public bool IsVisibleMenu
        {
            get => (bool)GetValue(IsVisibleMenuProperty);
            set => SetValue(IsVisibleMenuProperty, value);
        }

        /// <summary>
        /// Only ever set to False; nothing shown depends on it.
        /// </summary>
        public bool IsMap
        {
            get => (bool)GetValue(IsMapProperty);
            set => SetValue(IsMapProperty, value);
        }

        public MainLabelNavigation()
        {
            InitializeComponent();
            BackIcon.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(async () => await Cerrar()) });
        }

        /// <summary>
        /// Closes the page that holds the header: from the modal stack when it was pushed modally,
        /// else from the navigation stack.
        /// </summary>
        async System.Threading.Tasks.Task Cerrar()
        {
            Element pagina = Parent;
            // Walks up the parents until it reaches a Page. A header that is not inside any page
            // ends with pagina set to null, and the modal check then fails.
            while (pagina != null && !(pagina is Page))
            {
                pagina = pagina.Parent;
            }
            // Both conditions are needed: an IsModal header whose page is not on the modal stack
            // falls through to the navigation-stack pop.
            if (IsModal && Navigation.ModalStack.Contains(pagina))
            {
                await Navigation.PopModalAsync();
            }
            else if (Navigation.NavigationStack.Count > 1)
            {
                await Navigation.PopAsync();
            }
        }
    }
}
