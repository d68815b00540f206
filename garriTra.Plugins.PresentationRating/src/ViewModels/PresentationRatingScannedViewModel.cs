/*
 * Dialog page model for the scanning state. The constructor fixes ScannedKind to Scanned.
 */
namespace garriTra.Plugins.PresentationRating.ViewModels
{
    /// <summary>
    /// 扫描构建中
    /// </summary>
    public class PresentationRatingScannedViewModel : BasicPresentationRatingViewModel
    {
        public PresentationRatingScannedViewModel()
        {
            this.ScannedKind = ScannedKind.Scanned;
        }
    }
}
