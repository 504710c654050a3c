using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BeldaZo.Helpers
{
    /// <summary>
    /// Navigation of the side menu: a pushed page is launched through the given delegate (in the
    /// Detail of RootPage); everything else goes to the wrapped navigation.
    /// </summary>
    public class NavigationService : INavigation
    {
        readonly INavigation _navigation;
        readonly Action<Page, bool> _launch;

        public NavigationService(INavigation navigation, Action<Page, bool> launch)
        {
            _navigation = navigation;
            _launch = launch;
        }

        /// <summary>
        /// Runs the action on the main thread; the task completes once it has run.
        /// </summary>
        public static Task BeginInvokeOnMainThreadAsync(Action action)
        {
            return Device.InvokeOnMainThreadAsync(action);
        }

        public IReadOnlyList<Page> ModalStack => _navigation.ModalStack;
        public IReadOnlyList<Page> NavigationStack => _navigation.NavigationStack;

        public Task PushAsync(Page page) => PushAsync(page, true);

        public Task PushAsync(Page page, bool animated)
        {
            _launch(page, animated);
            return Task.CompletedTask;
        }

        public void InsertPageBefore(Page page, Page before) => _navigation.InsertPageBefore(page, before);
        public Task<Page> PopAsync() => _navigation.PopAsync();
        public Task<Page> PopAsync(bool animated) => _navigation.PopAsync(animated);
        public Task<Page> PopModalAsync() => _navigation.PopModalAsync();
        public Task<Page> PopModalAsync(bool animated) => _navigation.PopModalAsync(animated);
        public Task PopToRootAsync() => _navigation.PopToRootAsync();
        public Task PopToRootAsync(bool animated) => _navigation.PopToRootAsync(animated);
        public Task PushModalAsync(Page page) => _navigation.PushModalAsync(page);
        public Task PushModalAsync(Page page, bool animated) => _navigation.PushModalAsync(page, animated);
        public void RemovePage(Page page) => _navigation.RemovePage(page);
    }
}
