/*
 * Copies animation effects from shapes onto other shapes, then reorders the slide's timeline so
 * each copied effect follows the effect it was copied from. The range overload pairs shapes by
 * position and does nothing if the two ranges differ in size. The per-shape overload copies with
 * PowerPoint's pick-up and apply. When both shapes share a parent, it then runs SortEffect over
 * the main sequence and every interactive sequence.
 */
using Microsoft.Office.Interop.PowerPoint;
using System.Linq;
using garriTra.Helpers.ComHelper;

namespace garriTra.Helpers.ShapesHelper
{
    public static class AnimationHelper
    {
        public static void CopyAnimationTo(this ShapeRange source, ShapeRange target)
        {
            var sourceShapes = source.OfType<Microsoft.Office.Interop.PowerPoint.Shape>().ToList();
            var targetShapes = target.OfType<Microsoft.Office.Interop.PowerPoint.Shape>().ToList();

            if (sourceShapes.Count != targetShapes.Count)
            {
                // A count mismatch means no shape gets animation copied, not even the ones that
                // could be paired.
                return;
            }

            for (int i = 0; i < sourceShapes.Count; i++)
            {
                var sourceShape = sourceShapes[i];
                var targetShape = targetShapes[i];

                sourceShape.CopyAnimationTo(targetShape);
            }
        }

        public static void CopyAnimationTo(this Microsoft.Office.Interop.PowerPoint.Shape source, Microsoft.Office.Interop.PowerPoint.Shape target)
        {
            source.PickupAnimation();
            target.ApplyAnimation();

            object sourceParent = source.Parent;
            object targetParent = target.Parent;

            // Effects are already applied at this point; for shapes on different parents only the
            // reordering is skipped, since one timeline cannot hold both.
            if (!sourceParent.Equals(targetParent))
            {
                return;
            }

            var timeline = sourceParent.InvokeGetProperty<TimeLine>("TimeLine", true);
            var mainSequence = timeline.MainSequence;
            SortEffect(mainSequence, source, target);

            var sequences = timeline.InteractiveSequences;

            // Sequence collections are 1-based, so indexes run from Count down to 1.
            for (int i = sequences.Count; i > 0; i--)
            {
                var sequence = sequences[i];
                SortEffect(sequence, source, target);
            }
        }

        private static void SortEffect(Sequence sequence, Microsoft.Office.Interop.PowerPoint.Shape source, Microsoft.Office.Interop.PowerPoint.Shape target)
        {
            var effects = sequence.OfType<Microsoft.Office.Interop.PowerPoint.Effect>().ToList();
            var sourceEffects = effects.Where(effect => effect.Shape.Id == source.Id).ToList();
            var targetEffects = effects.Where(effect => effect.Shape.Id == target.Id).ToList();

            // Effects are paired by their order of appearance, so a sequence where the counts
            // differ is left unsorted.
            if (sourceEffects.Count != targetEffects.Count)
            {
                return;
            }

            // Walking backwards keeps the pairs in order: with S1 S2 T1 T2, T2 moves after S2
            // giving S1 S2 T2 T1, then T1 after S1 giving S1 T1 S2 T2.
            for (int i = sourceEffects.Count - 1; i >= 0; i--)
            {
                var sourceEffect = sourceEffects[i];
                var targetEffect = targetEffects[i];
                targetEffect.MoveAfter(sourceEffect);
            }
        }
    }
}
