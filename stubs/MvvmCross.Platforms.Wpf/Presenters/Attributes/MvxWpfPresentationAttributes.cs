// Stand-in for MvvmCross.Platforms.Wpf: the WPF presentation attributes.
using MvvmCross.Presenters.Attributes;

namespace MvvmCross.Platforms.Wpf.Presenters.Attributes
{
    /// <summary>
    /// Shows the view as the content of the root control.
    /// </summary>
    public class MvxContentPresentationAttribute : MvxBasePresentationAttribute
    {
    }

    /// <summary>
    /// Shows the view in a window of its own (the view itself where it is a Window).
    /// </summary>
    public class MvxWindowPresentationAttribute : MvxBasePresentationAttribute
    {
        public bool Modal { get; set; }
    }
}
