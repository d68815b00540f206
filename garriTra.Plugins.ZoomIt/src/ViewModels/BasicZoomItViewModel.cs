/*
 * Common base for the setup step view models: each subclass sets ZoomItKind in its constructor to
 * mark its step, and uses ParentViewModel to ask the host dialog to switch steps.
 */
using garriTra.Theme.Extensions.Models;

namespace garriTra.Plugins.ZoomIt.ViewModels
{
    public abstract class BasicZoomItViewModel : MetroDialogModel, ISupportParentViewModel<ZoomItViewModel>
    {
        #region Implementation of ISupportParentViewModel<ZoomItViewModel>

        private ZoomItViewModel _parentViewModel;

        #endregion

        /// <summary>
        /// Identifies which step this view model represents.
        /// </summary>
        public ZoomItKind ZoomItKind { get; set; }

        #region Implementation of ISupportParentViewModel<ZoomItViewModel>

        public ZoomItViewModel ParentViewModel
        {
            get => _parentViewModel;
            set => _parentViewModel = value;
        }

        #endregion
    }
}
