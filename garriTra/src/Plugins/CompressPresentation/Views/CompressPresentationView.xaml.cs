/*
 * Code-behind for the compression window, a MetroMvxWindow that chooses its own presentation in
 * code instead of through an attribute.
 */
using System.Windows;
using garriTra.Plugins.CompressPresentation.ViewModels;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using System.Windows.Controls;

namespace garriTra.Plugins.CompressPresentation.Views
{
    public partial class CompressPresentationView : MetroMvxWindow, IMvxOverridePresentationAttribute
    {
        public CompressPresentationView()
        {
            InitializeComponent();
        }

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // Whatever the request holds, the view always asks to be shown in the DocumentWindow
            // domain.
            return new MetroMvxWindowPresentationAttribute()
            {
                Domain = MetroMvxWindowDomain.DocumentWindow
            };
        }
    }
}
