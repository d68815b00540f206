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
