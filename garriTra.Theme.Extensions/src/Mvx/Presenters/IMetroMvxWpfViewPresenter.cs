using System;
using System.Collections.Generic;
using System.Windows;
using MvvmCross.Platforms.Wpf.Presenters;
using MvvmCross.ViewModels;

namespace garriTra.Theme.Extensions.Mvx.Presenters
{
    public interface IMetroMvxWpfViewPresenter : IMvxWpfViewPresenter
    {
        List<IHWndView> HWndViews { get; }
    }

    /// <summary>
    /// A presented view: the host window handle it belongs to and the request that opened it.
    /// </summary>
    public interface IHWndView
    {
        IntPtr HWnd { get; set; }

        MvxViewModelInstanceRequest Request { get; set; }

        Stack<FrameworkElement> Elements { get; set; }
    }
}
