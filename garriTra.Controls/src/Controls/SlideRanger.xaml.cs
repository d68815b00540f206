/*
 * Declares a three-value enum for choosing which slides a range covers.
 */
namespace garriTra.Controls.Controls
{

    public enum SlideRangeMode
    {
        AllSlides,
        SelectedSlides,
        SlidesArray
    }
}
