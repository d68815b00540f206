/*
 * Code-behind for the uniform-guides window, bound to UniformGuidesViewModel, which replaces the
 * presentation attribute MvvmCross would otherwise use for this view.
 */
using System.Windows.Controls;
using garriTra.Plugins.UniformGuides.ViewModels;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.UniformGuides.Views
{
    public partial class UniformGuidesView: MetroMvxWindow<UniformGuidesViewModel>, IMvxOverridePresentationAttribute
    {

        public UniformGuidesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The request is ignored. Every call builds a new attribute that presents the window in
        /// the application domain.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
            => new MetroMvxWindowPresentationAttribute {Domain = MetroMvxWindowDomain.Application};
    }
}
