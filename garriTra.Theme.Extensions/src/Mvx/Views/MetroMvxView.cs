using MvvmCross.ViewModels;

namespace garriTra.Theme.Extensions.Mvx.Views
{
    /// <summary>
    /// The metro view under this library's name; the add-in's view does the work.
    /// </summary>
    public class MetroMvxView : garriTra.Themes.Extensions.Mvx.Views.MetroMvxView
    {
    }

    public class MetroMvxView<TViewModel> : garriTra.Themes.Extensions.Mvx.Views.MetroMvxView<TViewModel>
        where TViewModel : class, IMvxViewModel
    {
    }
}
