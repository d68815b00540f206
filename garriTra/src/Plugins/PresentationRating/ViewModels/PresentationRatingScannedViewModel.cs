/*
 * Dialog model for the scanned state; the constructor presets ScannedKind to Scanned, and
 * ParentViewModel stays null until assigned.
 */
namespace garriTra.Plugins.PresentationRating.ViewModels
{
    public class PresentationRatingScannedViewModel : BasicPresentationRatingViewModel
    {
        public PresentationRatingScannedViewModel()
        {
            ScannedKind = ScannedKind.Scanned;
        }
    }
}
