/*
 * Syncs the view model's SelectedFonts with the font checkboxes the user ticks in this window, and
 * supplies a window presentation attribute for each navigation request in place of the view's
 * declared attributes.
 */
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;
using garriTra.Plugins.ExportFonts.ViewModels;
using MvvmCross.Platforms.Wpf.Presenters.Attributes;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using System.Windows.Interop;

namespace garriTra.Plugins.ExportFonts.Views
{
    public partial class ExportFontsView : MetroMvxWindow<ExportFontsViewModel>, IMvxOverridePresentationAttribute
    {
        public ExportFontsView()
        {
            this.InitializeComponent();
        }

        private void OnFontChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            // The sender must be a FrameworkElement or the cast throws; the Contains check keeps
            // each font in SelectedFonts at most once if Checked is raised again for the same
            // item.
            if (((System.Windows.FrameworkElement)sender).DataContext is Models.FontModel font && !ViewModel.SelectedFonts.Contains(font))
                ViewModel.SelectedFonts.Add(font);
        }

        private void OnFontUnchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Elements whose DataContext is not a FontModel leave SelectedFonts unchanged.
            if (((System.Windows.FrameworkElement)sender).DataContext is Models.FontModel font)
                ViewModel.SelectedFonts.Remove(font);
        }

        /// <summary>
        /// Overrides the attribute-based presentation so every navigation to this view opens it as
        /// a modal window.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // A new attribute is built for each request, so the settings below never carry over
            // between navigations.
            var presentationAttribute = new MetroMvxWindowPresentationAttribute();
            // The window belongs to the presentation's document window; Terminate closes these
            // windows through CloseAll.
            presentationAttribute.Domain = MetroMvxWindowDomain.DocumentWindow;
            return presentationAttribute;
        }
    }
}
