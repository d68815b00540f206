// Stand-in for MvvmCross: hands navigation requests to the registered IMvxViewPresenter on the main thread.
using System;
using System.Threading.Tasks;
using MvvmCross.Base;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;

namespace MvvmCross.Views
{
    public interface IMvxViewDispatcher : IMvxMainThreadAsyncDispatcher
    {
        Task<bool> ShowViewModel(MvxViewModelRequest request);

        Task<bool> ChangePresentation(MvxPresentationHint hint);
    }

    public class MvxViewDispatcher : MvxMainThreadAsyncDispatcher, IMvxViewDispatcher
    {
        private readonly IMvxViewPresenter _presenter;

        /// <summary>
        /// With no presenter given, the one registered in the IoC container when a request comes.
        /// </summary>
        public MvxViewDispatcher(IMvxViewPresenter presenter = null)
        {
            _presenter = presenter;
        }

        protected IMvxViewPresenter Presenter =>
            _presenter ?? Mvx.IoCProvider?.Resolve<IMvxViewPresenter>() ?? throw new InvalidOperationException("No IMvxViewPresenter is registered");

        public virtual async Task<bool> ShowViewModel(MvxViewModelRequest request)
        {
            var shown = false;
            await ExecuteOnMainThreadAsync(async () => shown = await Presenter.Show(request).ConfigureAwait(true), false).ConfigureAwait(false);
            return shown;
        }

        public virtual async Task<bool> ChangePresentation(MvxPresentationHint hint)
        {
            var changed = false;
            await ExecuteOnMainThreadAsync(async () => changed = await Presenter.ChangePresentation(hint).ConfigureAwait(true), false).ConfigureAwait(false);
            return changed;
        }
    }
}
