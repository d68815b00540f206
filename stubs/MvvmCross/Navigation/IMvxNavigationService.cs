// Stand-in for MvvmCross: the navigation service, with the overloads this tree calls.
using System;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.ViewModels;

namespace MvvmCross.Navigation
{
    /// <summary>
    /// MvvmCross's interface also declares navigation events, ChangePresentation and CanNavigate,
    /// which this stub leaves out.
    /// </summary>
    public interface IMvxNavigationService
    {
        Task<bool> Navigate<TViewModel>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel;

        Task<bool> Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter>;

        Task<bool> Navigate(Type viewModelType, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default);

        Task<bool> Navigate(IMvxViewModel viewModel, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default);

        Task<bool> Navigate(string path, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default);

        Task<bool> Navigate(Uri uri, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default);

        Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default);
    }
}
