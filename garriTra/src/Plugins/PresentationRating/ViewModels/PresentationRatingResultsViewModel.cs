/*
 * Dialog model for rating results; the constructor presets ScannedKind to Results, and callers can
 * still overwrite it.
 */
namespace garriTra.Plugins.PresentationRating.ViewModels
{
    public class PresentationRatingResultsViewModel : BasicPresentationRatingViewModel
    {
        public PresentationRatingResultsViewModel()
        {
            ScannedKind = ScannedKind.Results;
        }
    }
}
