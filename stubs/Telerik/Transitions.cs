// Stand-in for Telerik's RadTransitionControl and its transitions (Telerik.Windows.Controls,
// Telerik.Windows.Controls.TransitionEffects): a content control that shows new content at once;
// the transition is kept for its settings and does not animate.
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.TransitionEffects;

namespace Telerik.Windows.Controls
{
    public class RadTransitionControl : ContentControl
    {
        public static readonly DependencyProperty TransitionProperty =
            DependencyProperty.Register(nameof(Transition), typeof(TransitionProvider), typeof(RadTransitionControl), new PropertyMetadata(null));

        public TransitionProvider Transition
        {
            get => (TransitionProvider)GetValue(TransitionProperty);
            set => SetValue(TransitionProperty, value);
        }
    }
}

namespace Telerik.Windows.Controls.TransitionEffects
{
    public abstract class TransitionProvider
    {
    }

    public class SlideAndZoomTransition : TransitionProvider
    {
        public FlowDirection SlideDirection { get; set; }
    }
}
