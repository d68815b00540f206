/*
 * Builds a morph-like transition between two shapes by adding animation effects to the timeline of
 * the first shape's parent, each triggered with the previous effect so they all run together. The
 * first shape fades out while the second fades in. Each moves along a motion path between the two
 * centres and scales between the two sizes. Under one shared condition, both also spin through the
 * shortest rotation gap. The local functions share the precomputed rectangles, the rotation values
 * and the caller's timing values.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using garriTra.Plugins.SmoothTransition.Models;
using Vanara.Extensions.Reflection;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.SmoothTransition.Helpers
{
    public static class SmoothTransitionService
    {
        public static void SetAnimate(
          Shape shape1,
          Shape shape2,
          float accelerate,
          float decelerate,
          float duration,
          double slideHeight,
          double slideWidth)
        {
            object parent = shape1.Parent;
            // The timeline is read by property name through reflection. When it comes back null,
            // every Add method below gets a null effect and returns, so nothing is added.
            TimeLine Timeline = parent.GetPropertyValue<TimeLine>("TimeLine");
            RectWithRotation FirstRect = RectWithRotation.FromShape(shape1);
            RectWithRotation SecondRect = RectWithRotation.FromShape(shape2);
            // Height-to-width ratios within 0.05 count as similar; for example, 100x50 and 200x100
            // both give 0.5.
            bool HasSimilarAspectRatio = (double)Math.Abs(SecondRect.Height / SecondRect.Width - FirstRect.Height / FirstRect.Width) < 0.05;
            double rotationDifference = SecondRect.Rotation - FirstRect.Rotation;
            // The cast to short drops the fraction, so a raw difference of 0.5 degrees counts as
            // not clockwise.
            bool IsClockwise = (short)rotationDifference > 0;
            double[] rotations = new double[3]
            {
                rotationDifference,
                rotationDifference - 360.0,
                rotationDifference + 360.0
            };
            IEnumerable<double> AbsoluteRotations = rotations.Select<double, double>(new Func<double, double>(Math.Abs));
            // Picks the candidate with the smallest magnitude, the first one on a tie. For
            // example, rotations 10 and 350 give candidates 340, -20 and 700, so the delta is -20.
            double RotationDelta = rotations.Where<double>(m => Math.Abs(m) == AbsoluteRotations.Min()).First<double>();

            // Every effect is added through this call; the local functions declared below it can
            // still be called here.
            ArrangeShapes();

            void ApplyTiming(Timing timing)
            {
                timing.Accelerate = accelerate;
                timing.Decelerate = decelerate;
                timing.Duration = duration;
            }

            void AddFadeEffect(Shape shape, MsoTriState msoTriState)
            {
                Effect effect = Timeline == null ? (Effect)null : Timeline.MainSequence.AddEffect(shape, MsoAnimEffect.msoAnimEffectFade, MsoAnimateByLevel.msoAnimateLevelNone, MsoAnimTriggerType.msoAnimTriggerWithPrevious);
                if (!(effect != null))
                    return;
                // msoTrue makes the fade an exit, which hides the shape; msoFalse makes it an
                // entrance, which reveals it.
                effect.Exit = msoTriState;
                effect.Timing.Duration = duration;
                ApplyTiming(effect.Timing);
            }

            void AddMotionPath(
              Shape shape,
              string pathFormat,
              RectWithRotation source,
              RectWithRotation target)
            {
                Effect effect = Timeline == null ? (Effect)null : Timeline.MainSequence.AddEffect(shape, MsoAnimEffect.msoAnimEffectPathRight, MsoAnimateByLevel.msoAnimateLevelNone, MsoAnimTriggerType.msoAnimTriggerWithPrevious);
                if (effect == null)
                    return;
                MotionEffect motionEffect = effect.Behaviors.Item(1).MotionEffect;
                // The path works in fractions of the slide size, so centres 480 points apart on a
                // 960-wide slide give 0.5. The invariant culture keeps '.' as the decimal
                // separator.
                string offset = string.Format(CultureInfo.InvariantCulture, "{0} {1}", (target.X - source.X) / slideWidth, (target.Y - source.Y) / slideHeight);
                // The {0} in the path template receives the "x y" offset pair.
                string path = string.Format(pathFormat, offset);
                if (motionEffect != null)
                    motionEffect.Path = path;
                ApplyTiming(effect.Timing);
            }

            void AddSpinEffect(Shape shape, float from, float to)
            {
                // The spin is skipped unless the aspect ratios match and the raw difference is
                // positive.
                if (!HasSimilarAspectRatio || !IsClockwise)
                    return;
                Effect effect = Timeline == null ? (Effect)null : Timeline.MainSequence.AddEffect(shape, MsoAnimEffect.msoAnimEffectSpin, MsoAnimateByLevel.msoAnimateLevelNone, MsoAnimTriggerType.msoAnimTriggerWithPrevious);
                if (effect == null)
                    return;
                AnimationBehavior behavior = effect.Behaviors.Item(1);
                // The rotation is set in degrees relative to the shape's own rotation at the
                // start.
                behavior.RotationEffect.From = from;
                behavior.RotationEffect.To = to;
                ApplyTiming(effect.Timing);
            }

            void AddScaleEffect(Shape shape, float fromX, float fromY, float toX, float toY)
            {
                Effect effect = Timeline == null ? (Effect)null : Timeline.MainSequence.AddEffect(shape, MsoAnimEffect.msoAnimEffectGrowShrink, MsoAnimateByLevel.msoAnimateLevelNone, MsoAnimTriggerType.msoAnimTriggerWithPrevious);
                if (effect == null)
                    return;
                ScaleEffect scaleEffect = effect.Behaviors.Item(1).ScaleEffect;
                scaleEffect.FromX = fromX;
                scaleEffect.FromY = fromY;
                scaleEffect.ToX = toX;
                scaleEffect.ToY = toY;
                ApplyTiming(effect.Timing);
            }

            void ArrangeShapes()
            {
                AddFadeEffect(shape1, MsoTriState.msoTrue);
                AddFadeEffect(shape2, MsoTriState.msoFalse);
                // The first shape moves from its place to the second's; the second starts at the
                // first's place and travels back to its own.
                AddMotionPath(shape1, "M 0 0 L {0} E", FirstRect, SecondRect);
                AddMotionPath(shape2, "M {0} L 0 0 E", SecondRect, FirstRect);
                // For example, widths 100 and 200 give 2, so the first shape grows to 200% while
                // the second starts at 50% and returns to 100%.
                float fromX = (float)(SecondRect.Width / FirstRect.Width);
                float fromY = (float)(SecondRect.Height / FirstRect.Height);
                AddScaleEffect(shape1, 100f, 100f, fromX * 100f, fromY * 100f);
                AddScaleEffect(shape2, 1f / fromX * 100f, 1f / fromY * 100f, 100f, 100f);
                // The first shape turns by the delta; the second starts turned back by the same
                // amount and ends at its own angle.
                AddSpinEffect(shape1, 0.0f, (float)RotationDelta);
                AddSpinEffect(shape2, -(float)RotationDelta, 0.0f);
            }
        }
    }
}
