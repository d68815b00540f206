/*
 * Base for presentation rating dialog models, carrying their kind and their parent
 * PresentationRatingViewModel.
 */
using garriTra.Themes.Extensions.Models;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.PresentationRating.ViewModels
{
    public abstract class BasicPresentationRatingViewModel : MetroDialogModel, ISupportParentViewModel<PresentationRatingViewModel>
    {
        #region Properties

        /// <summary>
        /// Derived models assign a fixed value in their constructors, but the public setter lets
        /// callers change it later.
        /// </summary>
        public ScannedKind ScannedKind { get; set; }

        public PresentationRatingViewModel ParentViewModel { get; set; }

        #endregion
    }
}
