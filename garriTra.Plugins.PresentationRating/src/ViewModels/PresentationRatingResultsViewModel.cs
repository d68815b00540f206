/*
 * Dialog page model for the results state. Its constructor tags it ScannedKind.Results.
 */
namespace garriTra.Plugins.PresentationRating.ViewModels
{
    public class PresentationRatingResultsViewModel : BasicPresentationRatingViewModel
    {
        public PresentationRatingResultsViewModel()
        {
            this.ScannedKind = ScannedKind.Results;
        }
    }
}
