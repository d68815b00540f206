/*
 * Base for the watermark flyout view models; holds which add/remove kind a model is and its parent
 * view model.
 */
using garriTra.Theme.Extensions.Models;

namespace garriTra.Plugins.AddRemoveWatermark.ViewModels
{
    public abstract class BasicWatermarkViewModel : MetroFuncFlyoutModel, ISupportParentViewModel<AddRemoveWatermarkViewModel>
    {
        #region Properties

        public AddRemoveWatermarkKind Kind { get; set; }
        public AddRemoveWatermarkViewModel ParentViewModel { get; set; }

        #endregion
    }
}
