/*
 * Code-behind for the window that shows SystemWebBrowserViewModel. Its markup is loaded by
 * InitializeComponent, and it overrides MvvmCross presentation so the window opens modally.
 */
#region

using System.Diagnostics.CodeAnalysis;
using System.Windows.Markup;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using garriTra.Client.ViewModels;
using MvvmCross.Platforms.Wpf.Presenters.Attributes;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

#endregion

namespace garriTra.Client.Views
{
    /// <summary>
    ///     Interaction logic for SystemWebBrowserView.xaml
    /// </summary>
    [SuppressMessage("ReSharper", "RedundantExtendsListEntry")]
    public partial class SystemWebBrowserView :
        MetroMvxWindow<SystemWebBrowserViewModel>, IMvxOverridePresentationAttribute
    {
        public SystemWebBrowserView()
        {
            InitializeComponent();
        }

        #region IMvxOverridePresentationAttribute Members

        /// <summary>
        /// Ignores the request and returns a new attribute on each call, so every presentation of
        /// this view is a modal Metro window.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            return new MetroMvxWindowPresentationAttribute
            {
                Modal = true
            };
        }

        #endregion
    }
}
