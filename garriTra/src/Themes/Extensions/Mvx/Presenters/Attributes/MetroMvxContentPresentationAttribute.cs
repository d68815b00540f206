/*
 * Marks a view to be shown as content, using only the MvvmCross base settings.
 */
using MvvmCross.Platforms.Wpf.Presenters.Attributes;

namespace garriTra.Themes.Extensions.Mvx.Presenters.Attributes
{
    public class MetroMvxContentPresentationAttribute : MvxContentPresentationAttribute
    {
    }
}
