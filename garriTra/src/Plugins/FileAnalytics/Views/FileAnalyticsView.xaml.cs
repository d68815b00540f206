/*
 * Window code-behind that sends mouse clicks to the view model's GoToPositionCommand and asks the
 * MvvmCross presenter to show it as a document window.
 */
using System.Windows;
using MvvmCross.Platforms.Wpf.Presenters.Attributes;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;

namespace garriTra.Plugins.FileAnalytics.Views
{
    /// <summary>
    /// Interaction logic for FileAnalyticsView.xaml
    /// </summary>
    public partial class FileAnalyticsView : MetroMvxWindow, IMvxOverridePresentationAttribute
    {
        public FileAnalyticsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes the raw mouse event args as the command parameter. If DataContext is not a
        /// FileAnalyticsViewModel, the click does nothing.
        /// </summary>
        private void OnPartClicked(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            (DataContext as ViewModels.FileAnalyticsViewModel)?.GoToPositionCommand.Execute(e);
        }

        /// <summary>
        /// Ignores the request and always places this view in the DocumentWindow domain.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvvmCross.ViewModels.MvxViewModelRequest request)
        {
            return new MetroMvxWindowPresentationAttribute
            {
                Domain = MetroMvxWindowDomain.DocumentWindow
            };
        }
    }
}
