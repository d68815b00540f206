/*
 * A view bound to a native window handle, with its MvvmCross instance request and a settable stack
 * of WPF elements.
 */
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Windows;

namespace garriTra.Themes.Extensions.Mvx.Presenters
{
    public interface IHWndView
    {
        IntPtr HWnd { get; set; }

        MvxViewModelInstanceRequest Request { get; set; }

        Stack<FrameworkElement> Elements { get; set; }
    }
}
