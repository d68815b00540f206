/*
 * Slide scopes: all slides, selected slides, or an explicit slide array.
 */
namespace garriTra.Themes.Extensions.Controls
{
    public enum SlideRangeMode
    {
        AllSlides,

        SelectedSlides,

        SlidesArray
    }
}
