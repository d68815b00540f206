/*
 * Dialog model for the default rating state, with ScannedKind preset to Default on construction.
 */
namespace garriTra.Plugins.PresentationRating.ViewModels
{
    public class PresentationRatingDefaultViewModel : BasicPresentationRatingViewModel
    {
        public PresentationRatingDefaultViewModel()
        {
            ScannedKind = ScannedKind.Default;
        }
    }
}
