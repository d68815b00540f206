/*
 * Dialog page model for the starting state. Its constructor tags it ScannedKind.Default.
 */
namespace garriTra.Plugins.PresentationRating.ViewModels
{
    public class PresentationRatingDefaultViewModel : BasicPresentationRatingViewModel
    {
        public PresentationRatingDefaultViewModel()
        {
            this.ScannedKind = ScannedKind.Default;
        }
    }
}
