/*
 * Closes open views whose view model is exactly a given type, optionally only those in one window
 * handle, by picking them from the presenter's view list and closing each through the navigation
 * service.
 */
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Themes.Extensions.Mvx.Presenters;

namespace garriTra.Themes.Extensions.Mvx.Navigation
{
    public static class MetroMvxNavigationExtensions
    {
        public static Task<bool> CloseAll<TViewModel>(this IMvxNavigationService navigationService, IntPtr? hWnd = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel
        {
            return navigationService.CloseAll(typeof(TViewModel), hWnd, cancellationToken);
        }

        public static async Task<bool> CloseAll(this IMvxNavigationService navigationService,
            Type viewModelType, IntPtr? hWnd = null, CancellationToken cancellationToken = default)
        {
            // The type match is exact, so subclasses are left open. ToList takes a copy first, so
            // views closed during the loop don't disturb it.
            var views = MvvmCross.Mvx.IoCProvider.Resolve<IMetroMvxWpfViewPresenter>().HWndViews
                .Where(view => view.Request.ViewModelInstance?.GetType() == viewModelType 
                           && (!hWnd.HasValue || hWnd.Value == (view.HWnd))).ToList();

            foreach (var view in views)
            {
                if (!(view.Request.ViewModelInstance is { } viewModel)) continue;
                await navigationService.Close(viewModel, cancellationToken);
            }

            // Returns true even when nothing matched.
            return true;
        }
    }
}
