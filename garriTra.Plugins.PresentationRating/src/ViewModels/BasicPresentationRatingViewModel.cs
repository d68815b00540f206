/*
 * Shared base for the rating dialog pages. Each subclass fixes ScannedKind in its constructor, and
 * ParentViewModel points back to the owning rating window model.
 */
using garriTra.Theme.Extensions.Models;
using System.Drawing;
using Color = System.Windows.Media.Color;

namespace garriTra.Plugins.PresentationRating.ViewModels
{
    public abstract class BasicPresentationRatingViewModel : MetroDialogModel, ISupportParentViewModel<PresentationRatingViewModel>
    {
        public ScannedKind ScannedKind { get; set; }
        public PresentationRatingViewModel ParentViewModel { get; set; }
    }
}
