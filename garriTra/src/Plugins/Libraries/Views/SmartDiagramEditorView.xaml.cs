/*
 * A Metro window from its XAML that MvvmCross presents by asking the window itself for its
 * presentation attribute, so no attribute declared on the type is needed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using ControlzEx.Standard;
using garriTra.Themes.Extensions.Mvx;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;
using MahApps.Metro.Controls;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.Libraries.Views
{
    public partial class SmartDiagramEditorView :  MetroMvxWindow, IMvxOverridePresentationAttribute
    {
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // The request is ignored: each call returns a fresh attribute that places the window
            // in the document window domain, with its other settings left at their defaults.
            return new MetroMvxWindowPresentationAttribute()
            {
                Domain    = MetroMvxWindowDomain.DocumentWindow,
            };
        }

        public SmartDiagramEditorView() => this.InitializeComponent();
    }
}
