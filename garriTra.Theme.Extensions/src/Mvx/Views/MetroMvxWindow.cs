using MvvmCross.ViewModels;

namespace garriTra.Theme.Extensions.Mvx.Views
{
    /// <summary>
    /// The metro window view under this library's name; the add-in's window does the work.
    /// </summary>
    public class MetroMvxWindow : garriTra.Themes.Extensions.Mvx.Views.MetroMvxWindow
    {
    }

    public class MetroMvxWindow<TViewModel> : garriTra.Themes.Extensions.Mvx.Views.MetroMvxWindow<TViewModel>
        where TViewModel : class, IMvxViewModel
    {
    }
}
