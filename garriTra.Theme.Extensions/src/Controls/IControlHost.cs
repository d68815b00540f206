using System.Windows;

namespace garriTra.Theme.Extensions.Controls
{
    /// <summary>
    /// A task pane's content control that holds one WPF element.
    /// </summary>
    public interface IControlHost
    {
        FrameworkElement Child { get; }

        void SetChild(FrameworkElement element);

        void RemoveChild();
    }

    public enum SlideRangeMode
    {
        AllSlides,

        SelectedSlides,

        SlidesArray
    }
}
