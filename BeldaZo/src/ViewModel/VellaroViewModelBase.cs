/*
 * Base for the view models, adding a loading flag coupled to an enabled flag, plus an optional
 * INavigation. Every assignment to IsLoading sets IsEnabled to its opposite, so a view can bind
 * control enablement to IsEnabled while a request runs.
 */
using Xamarin.Forms;
using GalaSoft.MvvmLight;
using BeldaZo.Models;

namespace BeldaZo.ViewModel
{
    public class VellaroViewModelBase : ViewModelBase
    {
        private bool _isLoading;
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                _isLoading = value;
                // Assigned before the IsLoading notification, so both properties notify. For
                // example, IsLoading = true gives IsEnabled = false.
                IsEnabled = !value;
                RaisePropertyChanged("IsLoading");
            }
        }

        private bool _isEnabled;
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
                RaisePropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// Set only by the second constructor or from outside; the parameterless constructor leaves
        /// it null.
        /// </summary>
        public INavigation Navigation { get; set; }

        /// <summary>
        /// Constructor base, no carga ninguna navegación
        /// </summary>
        public VellaroViewModelBase()
        {
            // Goes through the setter so IsEnabled starts true. The field defaults alone would
            // leave IsEnabled false.
            IsLoading = false;
        }

        /// <summary>
        /// Constructor donde le mandas la navegación inicial
        /// </summary>
        /// <param name="navigation"></param>
        public VellaroViewModelBase(INavigation navigation)
        {
            // Same initialisation as above, so IsEnabled also starts true here.
            IsLoading = false;
            Navigation = navigation;
        }
    }
}
