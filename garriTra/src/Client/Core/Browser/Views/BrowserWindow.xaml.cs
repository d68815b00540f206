/*
 * Code-behind for a window bound to BrowserViewModel. By implementing
 * IMvxOverridePresentationAttribute, the window picks its own presentation instead of leaving it
 * to the presenter.
 */
using System.Windows.Controls;
using garriTra.Client.Core.Browser.ViewModels;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Client.Core.Browser.Views
{
    /// <summary>
    /// Interaction logic for BrowserWindow.xaml
    /// </summary>
    public partial class BrowserWindow: MetroMvxWindow<BrowserViewModel>, IMvxOverridePresentationAttribute
    {
        public BrowserWindow()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// The request is ignored. Each call returns a new window attribute, always using the
        /// shared MetroMvxWindowDomain instance.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            return new MetroMvxWindowPresentationAttribute()
            {
                Domain = MetroMvxWindowDomain.Instance
            };
        }
    }
}
