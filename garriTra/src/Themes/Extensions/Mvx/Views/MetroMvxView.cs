using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Wpf.Views;
using MvvmCross.ViewModels;

namespace garriTra.Themes.Extensions.Mvx.Views
{
    /// <summary>
    /// Represents the MahApps.Metro compatible view
    /// </summary>
    public class MetroMvxView : MvxWpfView
    {
    }

    /// <summary>
    /// Represents the MahApps.Metro compatible view with typed view property
    /// </summary>
    /// <typeparam name="TViewModel">Type of the MvvmCross view model.</typeparam>
    public class MetroMvxView<TViewModel> : MvxWpfView, IMvxWpfView<TViewModel>
        where TViewModel : class, IMvxViewModel
    {
        /// <summary>
        /// This hides the base ViewModel with a typed one. The cast throws when the base holds a
        /// view model of another type.
        /// </summary>
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        /// <summary>
        /// The binding set is typed to this view and its view model, so fluent bindings can name
        /// view model members in a type-checked way.
        /// </summary>
        public MvxFluentBindingDescriptionSet<IMvxWpfView<TViewModel>, TViewModel> CreateBindingSet()
        {
            return this.CreateBindingSet<IMvxWpfView<TViewModel>, TViewModel>();
        }
    }
}
