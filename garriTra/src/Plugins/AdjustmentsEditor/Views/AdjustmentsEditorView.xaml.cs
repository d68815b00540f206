/*
 * Defines the window that shows AdjustmentsEditorsViewModel, with its layout loaded from XAML by
 * InitializeComponent. PresentationAttribute supplies the presenter with a Metro window attribute
 * in the Application domain.
 */
using garriTra.Models.Client.Session;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;
using MahApps.Metro.Controls;
using MoreLinq;
using MoreLinq.Extensions;
using System.Windows;
using System.Windows.Controls;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace garriTra.Plugins.AdjustmentsEditor.Views {
    public partial class AdjustmentsEditorView : MetroMvxWindow<ViewModels.AdjustmentsEditorsViewModel>, MvvmCross.Presenters.IMvxOverridePresentationAttribute {
        public AdjustmentsEditorView() {
            InitializeComponent();
        }

        public MvvmCross.Presenters.Attributes.MvxBasePresentationAttribute PresentationAttribute(MvvmCross.ViewModels.MvxViewModelRequest request) {
            // A new attribute is built for every request, and the request argument is never read.
            var d = new MetroMvxWindowPresentationAttribute() {
                Domain = MetroMvxWindowDomain.Application,
            };
            return d;
        }
    }
}
