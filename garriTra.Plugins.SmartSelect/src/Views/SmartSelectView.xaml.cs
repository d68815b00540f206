/*
 * Code-behind for the Smart Select window bound to SmartSelectViewModel. It supplies its own
 * presentation attribute so that MvvmCross opens it in a chosen way.
 */
using garriTra.Plugins.SmartSelect.ViewModels;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.SmartSelect.Views
{
    public partial class SmartSelectView : MetroMvxWindow<SmartSelectViewModel>, IMvxOverridePresentationAttribute
    {
        public SmartSelectView()
        {
            InitializeComponent();
        }

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // With Modal set to false, the window opens without blocking, and PowerPoint stays
            // usable while it is open.
            return new MetroMvxWindowPresentationAttribute()
            {
                Modal = false
            };
        }
    }
}
