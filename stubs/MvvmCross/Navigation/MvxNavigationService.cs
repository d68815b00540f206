// Stand-in for MvvmCross: loads the view model of a navigation and hands the request to the view
// dispatcher, which passes it to the registered IMvxViewPresenter.
using System;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.IoC;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Navigation
{
    public class MvxNavigationService : IMvxNavigationService
    {
        public MvxNavigationService(IMvxViewModelLoader viewModelLoader, IMvxViewDispatcher viewDispatcher, IMvxIoCProvider iocProvider)
        {
            ViewModelLoader = viewModelLoader ?? throw new ArgumentNullException(nameof(viewModelLoader));
            ViewDispatcher = viewDispatcher ?? throw new ArgumentNullException(nameof(viewDispatcher));
            IocProvider = iocProvider;
        }

        protected IMvxViewModelLoader ViewModelLoader { get; }

        protected IMvxViewDispatcher ViewDispatcher { get; }

        protected IMvxIoCProvider IocProvider { get; }

        public virtual Task<bool> Navigate<TViewModel>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel
        {
            return Navigate(typeof(TViewModel), presentationBundle, cancellationToken);
        }

        public virtual async Task<bool> Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter>
        {
            var request = new MvxViewModelInstanceRequest(typeof(TViewModel)) { PresentationValues = presentationBundle?.Data };
            // These arguments reach the loader but raise no events here, whereas the MvvmCross
            // service raises navigation events before and after a navigation, and a handler that
            // sets Cancel stops it.
            var args = new MvxNavigateEventArgs(null);
            request.ViewModelInstance = ViewModelLoader.LoadViewModel(request, param, null, args);
            return await Show(request, cancellationToken).ConfigureAwait(false);
        }

        public virtual async Task<bool> Navigate(Type viewModelType, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            var request = new MvxViewModelInstanceRequest(viewModelType) { PresentationValues = presentationBundle?.Data };
            var args = new MvxNavigateEventArgs(null);
            request.ViewModelInstance = ViewModelLoader.LoadViewModel(request, null, args);
            return await Show(request, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Shows the given instance; its life cycle (Init, Start, Prepare, Initialize) runs again first.
        /// </summary>
        public virtual async Task<bool> Navigate(IMvxViewModel viewModel, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            if (viewModel == null)
                throw new ArgumentNullException(nameof(viewModel));
            var request = new MvxViewModelInstanceRequest(viewModel) { PresentationValues = presentationBundle?.Data };
            ViewModelLoader.ReloadViewModel(viewModel, request, null, new MvxNavigateEventArgs(viewModel));
            return await Show(request, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Paths name routes; this tree registers none, so no path navigates.
        /// </summary>
        public virtual Task<bool> Navigate(string path, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(false);
        }

        public virtual Task<bool> Navigate(Uri uri, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            return Navigate(uri?.ToString(), presentationBundle, cancellationToken);
        }

        public virtual Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default)
        {
            if (viewModel == null)
                throw new ArgumentNullException(nameof(viewModel));
            return ViewDispatcher.ChangePresentation(new MvxClosePresentationHint(viewModel));
        }

        protected virtual Task<bool> Show(MvxViewModelRequest request, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return ViewDispatcher.ShowViewModel(request);
        }
    }
}
