/*
 * MvvmCross WPF presenter that also exposes its list of handle-bound views.
 */
using System.Collections.Generic;
using MvvmCross.Platforms.Wpf.Presenters;

namespace garriTra.Themes.Extensions.Mvx.Presenters
{
    public interface IMetroMvxWpfViewPresenter:IMvxWpfViewPresenter
    {
        List<IHWndView> HWndViews { get; }
    }
}
