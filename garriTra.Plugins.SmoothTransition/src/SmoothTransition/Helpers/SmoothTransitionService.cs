/*
 * Adds effects to a slide's main sequence so that one shape appears to turn into another. The
 * first shape fades out while the second fades in; both follow mirrored motion paths, scale
 * between each other's sizes and, when it applies, spin through the shortest angle. Every effect
 * starts with the previous one, so they all play together with the same accelerate, decelerate and
 * duration timing.
 */
using System;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Helpers.ComHelper;
using garriTra.Plugins.SmoothTransition.Models;

namespace garriTra.Plugins.SmoothTransition.Helpers
{
    public static class SmoothTransitionService
    {
        public static void SetAnimate(Shape shape1,
                                      Shape shape2,
                                      float accelerate,
                                      float decelerate,
                                      float duration,
                                      double slideHeight,
                                      double slideWidth)
        {
            var timeLine = shape1.Parent.InvokeGetProperty<TimeLine>("TimeLine", true);

            var rect1 = RectWithRotation.FromShape(shape1);

            var rect2 = RectWithRotation.FromShape(shape2);

            // Aspect ratios (height over width) within 0.05 count as equal, and only then is a
            // spin added. For example, 100x50 and 200x104 give 0.5 and 0.52.
            var equalScale = Math.Abs(rect2.Height / rect2.Width - rect1.Height / rect1.Width) < 0.05;

            var rotation = rect2.Rotation - rect1.Rotation;

            // The cast to short drops the fraction, so a difference smaller than one degree, such
            // as 0.7, counts as no rotation.
            var hasRotate = Math.Abs((short)rotation) > 0;

            // These are the difference and its two full-turn neighbours, and the one with the
            // smallest magnitude gives the shortest spin. A difference of 300 gives 300, -60 and
            // 660, so -60 is picked. For 180, the tie with -180 goes to 180, the first candidate.
            var rotations = new[] { rotation, rotation - 360, rotation + 360 };

            var minRot = rotations.Select(Math.Abs);

            var minAbsRot = rotations.Where(m =>
            {
                var m2 = Math.Abs(m);
                return object.Equals(m2, minRot.Min());
            }).First();

            void AddAnimation_Default(Microsoft.Office.Interop.PowerPoint.Timing timing)
            {
                timing.Accelerate = accelerate;
                timing.Decelerate = decelerate;
                timing.Duration = duration;
            }

            void AddAppear(Shape shape, MsoTriState msoTriState)
            {
                var appear = timeLine.MainSequence.AddEffect(
                    shape,
                    MsoAnimEffect.msoAnimEffectFade,
                    MsoAnimateByLevel.msoAnimateLevelNone,
                    MsoAnimTriggerType.msoAnimTriggerWithPrevious);

                // msoCTrue makes shape1's fade an exit, while msoFalse keeps shape2's fade as an
                // entrance.
                appear.Exit = msoTriState;
                appear.Timing.Duration = duration;

                AddAnimation_Default(appear.Timing);
            }

            void AddAnimation_Motion(Shape shape, string pathFormat, RectWithRotation source, RectWithRotation target)
            {
                var motionPath = timeLine.MainSequence.AddEffect(
                    shape,
                    MsoAnimEffect.msoAnimEffectPathRight,
                    MsoAnimateByLevel.msoAnimateLevelNone,
                    MsoAnimTriggerType.msoAnimTriggerWithPrevious);

                // Behaviors is one-based, so index 1 is the effect's first behaviour.
                var motionEffect = motionPath.Behaviors[1].MotionEffect;

                // The offset is divided by the slide size, so the path is written in slide
                // fractions. It is formatted invariantly, so the decimal separator is a dot in
                // every culture. For example, moving X from 100 to 300 on a 960-wide slide gives
                // 0.208333.
                var pathString = FormattableString.Invariant(
                    $"{(target.X - source.X) / slideWidth:0.######} {(target.Y - source.Y) / slideHeight:0.######}");

                var path = String.Format(pathFormat, pathString);
                motionEffect.Path = path;

                AddAnimation_Default(motionPath.Timing);
            }

            void AddAnimation_Scale(Shape shape, float fromX, float fromY, float toX, float toY)
            {
                var boundEffect = timeLine.MainSequence.AddEffect(
                    shape,
                    MsoAnimEffect.msoAnimEffectGrowShrink,
                    MsoAnimateByLevel.msoAnimateLevelNone,
                    MsoAnimTriggerType.msoAnimTriggerWithPrevious);

                var scaleEffect = boundEffect.Behaviors[1].ScaleEffect;

                scaleEffect.FromX = fromX;
                scaleEffect.FromY = fromY;
                scaleEffect.ToX = toX;
                scaleEffect.ToY = toY;

                AddAnimation_Default(boundEffect.Timing);
            }

            void AddAnimation_Rotation(Shape shape, float from, float to)
            {
                if (equalScale && hasRotate)
                {
                    var rotateEffect = timeLine.MainSequence.AddEffect(
                        shape,
                        MsoAnimEffect.msoAnimEffectSpin,
                        MsoAnimateByLevel.msoAnimateLevelNone,
                        MsoAnimTriggerType.msoAnimTriggerWithPrevious);

                    var behavior = rotateEffect.Behaviors[1];

                    behavior.RotationEffect.From = from;
                    behavior.RotationEffect.To = to;

                    AddAnimation_Default(rotateEffect.Timing);
                }
            }

            AddAppear(shape1, MsoTriState.msoCTrue);

            AddAppear(shape2, MsoTriState.msoFalse);

            AddAnimation_Motion(shape1, @"M 0 0 L {0} E", rect1, rect2);

            // shape2's path starts at shape1's offset from it and ends at its own place, so it
            // travels the same track that shape1 takes toward shape2.
            AddAnimation_Motion(shape2, @"M {0} L 0 0 E", rect2, rect1);

            // Widths 100 and 200 give scaleX 2, so shape1 grows from 100% to 200% while shape2
            // grows from 50% to 100%. Each shape matches the other's size at the opposite end.
            var scaleX = (float)(rect2.Width / rect1.Width);

            var scaleY = (float)(rect2.Height / rect1.Height);

            AddAnimation_Scale(shape1, 100, 100, scaleX * 100, scaleY * 100);

            AddAnimation_Scale(shape2, 1 / scaleX * 100, 1 / scaleY * 100, 100, 100);

            AddAnimation_Rotation(shape1, 0, (float)minAbsRot);

            // shape2 starts turned back by the same angle that shape1 gains, and ends at its own
            // rotation.
            AddAnimation_Rotation(shape2, (float)-minAbsRot, 0);
        }
    }
}
