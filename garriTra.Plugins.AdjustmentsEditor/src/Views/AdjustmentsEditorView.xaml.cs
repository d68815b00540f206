/*
 * Hosts the editor view model in a themed MvvmCross window. It overrides presentation so the
 * window opens non-modal, and the user can keep selecting shapes in PowerPoint while it is open.
 */
using garriTra.Plugins.AdjustmentsEditor.ViewModels;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using System.Windows;
using System.Windows.Controls;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using MvvmCross.Platforms.Wpf.Presenters.Attributes;

namespace garriTra.Plugins.AdjustmentsEditor.Views
{
    /// <summary>
    /// AdjustmentsEditorView.xaml 
    /// </summary>
    public partial class AdjustmentsEditorView : MetroMvxWindow<AdjustmentsEditorsViewModel>, IMvxOverridePresentationAttribute
    {
        public AdjustmentsEditorView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Through IMvxOverridePresentationAttribute, the presenter takes the attribute built here
        /// for each request.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)        {
            var attribute = new MetroMvxWindowPresentationAttribute();

            attribute.Modal = false;

            return attribute;
        }
    }
}
