/*
 * Closes, one after another, each presented view whose request has the given view model type,
 * optionally only in one window handle, using the presenter resolved from MvvmCross IoC.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using garriTra.Theme.Extensions.Mvx.Presenters;

namespace garriTra.Theme.Extensions.Mvx.Navigation
{
    public static class MetroMvxNavigationExtensions
    {
        public static async Task<bool> CloseAll<TViewModel>(this IMvxNavigationService navigationService, nint? hWnd = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel
        {
            var presenter = MvvmCross.Mvx.IoCProvider.Resolve<IMetroMvxWpfViewPresenter>();
            // A null hWnd matches every window; ToList fixes the set of matches before any close
            // runs.
            var views = presenter.HWndViews.Where(view => view.Request.ViewModelType == typeof(TViewModel) && (!hWnd.HasValue || hWnd == view.HWnd)).ToList();
            foreach (IHWndView view in views)
                await navigationService.Close(view.Request.ViewModelInstance, cancellationToken);
            // Returns true whatever each Close returned.
            return true;
        }
    }
}
