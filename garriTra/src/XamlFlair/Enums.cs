/*
 * Option sets for XAML animations. AnimationKind is a long flag set in which each member takes its
 * own bit, so several animations combine in one value. The other enums each pick a single choice,
 * and IAnimationSettings carries only the EventType that triggers the animation.
 */
using System;

namespace XamlFlair
{
    [Flags]
    public enum AnimationKind : long
    {
        /// <summary>
        /// FadeTo | ScaleXTo | ScaleYTo gives 1 + 16 + 32 = 49.
        /// </summary>
        FadeTo = 1,
        FadeFrom = 1 << 1,
        RotateTo = 1 << 2,
        RotateFrom = 1 << 3,
        ScaleXTo = 1 << 4,
        ScaleYTo = 1 << 5,
        ScaleXFrom = 1 << 6,
        ScaleYFrom = 1 << 7,
        TranslateXTo = 1 << 8,
        TranslateYTo = 1 << 9,
        TranslateXFrom = 1 << 10,
        TranslateYFrom = 1 << 11,
        /// <summary>
        /// No member uses bits 12 to 23; BlurTo is 1 &lt;&lt; 24, which is 16777216.
        /// </summary>
        BlurTo = 1 << 24,
        BlurFrom = 1 << 25,
        ColorTo = 1 << 26,
        ColorFrom = 1 << 27
    }

    public enum ColorTarget
    {
        Background,
        Foreground,
        BorderBrush,
        Fill,
        Stroke
    }

    public enum DebugTarget
    {
        None,
        InitializeElement,
        RunAnimation
    }

    public enum EasingType
    {
        Linear,
        Back,
        Bounce,
        Circle,
        Cubic,
        Elastic,
        Quadratic,
        Quartic,
        Quintic,
        Sine
    }

    public enum EventType
    {
        /// <summary>
        /// Loaded, not None, is 0, so a default EventType means Loaded.
        /// </summary>
        Loaded,
        None,
        Visibility,
        DataContextChanged,
        PointerOver,
        PointerExit,
        GotFocus,
        LostFocus
    }

    public interface IAnimationSettings
    {
        EventType Event { get; set; }
    }

    public enum IterationBehavior
    {
        Count,
        Forever
    }

    public enum TransformationType
    {
        Render,
        Layout
    }
}
