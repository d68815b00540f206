/*
 * The settings window, a MetroMvxWindow, loads its markup layout and tells MvvmCross how to
 * present itself rather than leaving that to defaults.
 */
namespace garriTra.Views
{
    using garriTra.Themes.Extensions.Mvx.Views;
    using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
    using MvvmCross.Presenters;
    using MvvmCross.Presenters.Attributes;
    using MvvmCross.ViewModels;
    using System.CodeDom.Compiler;
    using System.Windows;
    using System.Windows.Markup;
    using System.Windows.Controls;

    public partial class SettingsView : MetroMvxWindow, IMvxOverridePresentationAttribute
    {
    public SettingsView() {
        InitializeComponent();
    }

    /// <summary>
    /// MvvmCross calls this when showing the view, so the attribute returned here sets how the
    /// window is presented; the request argument is not read.
    /// </summary>
    public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request) {
        MetroMvxWindowPresentationAttribute metroMvxWindowPresentationAttribute;
        metroMvxWindowPresentationAttribute = new MetroMvxWindowPresentationAttribute();
        // Every call returns a fresh attribute with Domain set to Application, whatever the
        // request.
        metroMvxWindowPresentationAttribute.Domain = MetroMvxWindowDomain.Application;
        return metroMvxWindowPresentationAttribute;
    }
    }
}
