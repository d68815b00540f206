/*
 * Settings window for CountDownSettingsViewModel. It overrides the presentation attribute that
 * MvvmCross would otherwise use, so the view is presented as a Metro window in the DocumentWindow
 * domain.
 */
using System.Windows;
using garriTra.Plugins.CountDown.ViewModels;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.CountDown.Views;

/// <summary>
/// CountDownSettingsView.xaml 的交互逻辑
/// </summary>
public partial class CountDownSettingsView : MetroMvxWindow<CountDownSettingsViewModel>, IMvxOverridePresentationAttribute
{
    public CountDownSettingsView()
    {
        InitializeComponent();
    }

    /// <inheritdoc />
    public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
    {
        // A new attribute is built for each request. Only Domain is set, and its other members
        // keep their defaults.
        var attribute = new MetroMvxWindowPresentationAttribute();
        attribute.Domain = MetroMvxWindowDomain.DocumentWindow;
        return attribute;
    }
}
