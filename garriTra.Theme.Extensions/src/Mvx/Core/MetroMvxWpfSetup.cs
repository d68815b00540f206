using System.Windows.Controls;
using MvvmCross.Platforms.Wpf.Presenters;
using MvvmCross.ViewModels;

namespace garriTra.Theme.Extensions.Mvx.Core
{
    /// <summary>
    /// The add-in's setup with this library's presenter, which handles this library's
    /// presentation attributes (windows, task panes, the PowerPoint windows they follow).
    /// </summary>
    public class MetroMvxWpfSetup<TApplication> : garriTra.Themes.Extensions.Mvx.Core.MetroMvxWpfSetup<TApplication> where TApplication : class, IMvxApplication, new()
    {
        protected override IMvxWpfViewPresenter CreateViewPresenter(ContentControl root)
        {
            var presenter = new Presenters.MetroMvxWpfViewPresenter();
            // Also under this library's presenter interface, for the HWnd view lookups.
            MvvmCross.Mvx.IoCProvider.RegisterSingleton<Presenters.IMetroMvxWpfViewPresenter>(presenter);
            return presenter;
        }
    }
}
