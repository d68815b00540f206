// Stand-in for MvvmCross.Platforms.Wpf: the WPF view interfaces and the view loader.
using System.Windows;
using MvvmCross.Binding.BindingContext;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Wpf.Views
{
    public interface IMvxWpfView : IMvxView, IMvxBindingContextOwner
    {
    }

    public interface IMvxWpfView<TViewModel> : IMvxWpfView, IMvxView<TViewModel>
        where TViewModel : class, IMvxViewModel
    {
    }

    /// <summary>
    /// What a window view and a user control view do alike: the view model is the view's
    /// DataContext and its binding context's, and hears the view appear and go.
    /// </summary>
    internal static class MvxWpfViewLife
    {
        internal static void SetViewModel<TView>(TView view, IMvxViewModel viewModel)
            where TView : FrameworkElement, IMvxWpfView
        {
            view.DataContext = viewModel;
            if (view.BindingContext != null)
                view.BindingContext.DataContext = viewModel;
        }

        internal static IMvxBindingContext CreateBindingContext(IMvxBindingContextOwner view)
        {
            if (Mvx.IoCProvider == null)
                return null;
            view.CreateBindingContext();
            return view.BindingContext;
        }

        internal static void Appear(IMvxViewModel viewModel)
        {
            viewModel?.ViewAppearing();
            viewModel?.ViewAppeared();
        }

        internal static void Destroy(IMvxViewModel viewModel)
        {
            viewModel?.ViewDisappearing();
            viewModel?.ViewDisappeared();
            viewModel?.ViewDestroy();
        }
    }

    public interface IMvxWindow
    {
        string Identifier { get; set; }
    }

    public interface IMvxWpfViewLoader
    {
        FrameworkElement CreateView(MvxViewModelRequest request);

        /// <summary>
        /// A view of the given class, with no view model.
        /// </summary>
        FrameworkElement CreateView(System.Type viewType);

        /// <summary>
        /// The same as <see cref="CreateView"/>.
        /// </summary>
        FrameworkElement LoadView(MvxViewModelRequest request);
    }
}
