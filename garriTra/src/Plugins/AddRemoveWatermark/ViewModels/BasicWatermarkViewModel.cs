/*
 * Abstract base for watermark flyout models, carrying a watermark kind and a settable reference
 * back to the parent AddRemoveWatermarkViewModel.
 */
using garriTra.Themes.Extensions.Models;

namespace garriTra.Plugins.AddRemoveWatermark.ViewModels
{
    public abstract class BasicWatermarkViewModel : MetroFuncFlyoutModel, ISupportParentViewModel<AddRemoveWatermarkViewModel>
    {
        public AddRemoveWatermarkKind Kind { get; set; }

        /// <summary>
        /// Stays null until a caller assigns it.
        /// </summary>
        public AddRemoveWatermarkViewModel ParentViewModel { get; set; }

        protected BasicWatermarkViewModel()
        {
        }
    }
}
