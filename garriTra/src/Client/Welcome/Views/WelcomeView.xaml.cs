/*
 * Window for WelcomeViewModel that loads its XAML and supplies its own MvvmCross presentation
 * attribute.
 */
using garriTra.Client.Welcome.ViewModels;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using MvvmCross.Platforms.Wpf.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Client.Welcome.Views
{
    /// <summary>
    /// WelcomeView.xaml 的交互逻辑
    /// </summary>
    public partial class WelcomeView : MvxWindow<WelcomeViewModel>, IMvxOverridePresentationAttribute
    {
        public WelcomeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The request is ignored; each call returns a new Metro window attribute in the
        /// DocumentWindow domain.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request) => new MetroMvxWindowPresentationAttribute { Domain = MetroMvxWindowDomain.DocumentWindow };
    }
}
