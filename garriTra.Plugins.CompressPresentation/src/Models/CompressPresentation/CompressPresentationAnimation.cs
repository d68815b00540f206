/*
 * Removes and counts slide animation. For a slide, it counts the effects in every interactive
 * sequence plus the main sequence, and it deletes them by walking each collection from its last
 * index down. Anything other than a Slide is ignored.
 */
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Plugins.CompressPresentation.Properties;

namespace garriTra.Plugins.CompressPresentation.Models.CompressPresentation
{
    public class CompressPresentationAnimation : CompressPresentationBase
    {
        public override CompressPresentationPart Type { get; } = CompressPresentationPart.Animation;

        public override string CountStringFormat { get; } = Resources.CompressPresentation_AnimationCount;

        internal override void Clean<T>(T element)
        {
            if (!IsMatch(element))
            {
                return;
            }
            Slide slide = (Slide)(object)element;
            // 清除交互动作
            Sequences interactiveSequences = slide.TimeLine.InteractiveSequences;
            // Indices are 1-based and a deletion shifts later items down, so walking backward
            // keeps each remaining index valid. Each interactive sequence is deleted whole.
            for (int i = interactiveSequences.Count; i >= 1; i--)
            {
                DeleteObject(interactiveSequences[i]);
            }
            // 清除动画
            Sequence mainSequence = slide.TimeLine.MainSequence;
            for (int i = mainSequence.Count; i >= 1; i--)
            {
                DeleteObject(mainSequence[i]);
            }
        }

        public override int Count<T>(T element)
        {
            if (!IsMatch(element))
            {
                return 0;
            }
            Slide slide = (Slide)(object)element;
            // Example: interactive sequences of 2 and 3 effects plus 4 main-sequence effects give
            // 2 + 3 + 4 = 9.
            return slide.TimeLine.InteractiveSequences.Cast<Sequence>().Sum(sequence => sequence.Count) + slide.TimeLine.MainSequence.Count;
        }

        public override bool IsMatch<T>(T element)
        {
            return (object)element is Slide;
        }
    }
}
