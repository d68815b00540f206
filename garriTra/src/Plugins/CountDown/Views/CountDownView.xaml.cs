/*
 * Shows the countdown as an always-on-top window that requests a manual startup location.
 */
using System.Windows;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using MvvmCross.ViewModels;
using garriTra.Plugins.CountDown.ViewModels;

namespace garriTra.Plugins.CountDown.Views;

public partial class CountDownView : MetroMvxWindow<CountDownViewModel>, IMvxOverridePresentationAttribute
{
    public CountDownView()
    {
        InitializeComponent();
        // Set after InitializeComponent, so it overrides any Topmost value in the XAML.
        Topmost = true;
    }

    public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
    {
        var attribute = new MetroMvxWindowPresentationAttribute();
        // With Manual, WPF places the window from its Left and Top values.
        attribute.WindowStartupLocation = WindowStartupLocation.Manual;
        return attribute;
    }
}
