/*
 * Copies animation effect settings from source shapes onto target shapes. The range overload pairs
 * shapes by position and passes each pair to the shape overload. That overload reads the source's
 * timeline and walks its main sequence and every interactive sequence. Within each sequence, the
 * effects of both shapes are paired by order and handed to CopyEffect.
 */
using System;
using System.Linq;
using System.Windows;
using Vanara.Extensions.Reflection;

namespace garriTra.Helpers.ShapesHelper;

public static partial class AnimationHelper
{
    public static void CopyAnimationTo(this Microsoft.Office.Interop.PowerPoint.ShapeRange source, Microsoft.Office.Interop.PowerPoint.ShapeRange target)
    {
        var sourceShapes = source.OfType<Microsoft.Office.Interop.PowerPoint.Shape>().ToList();
        var targetShapes = target.OfType<Microsoft.Office.Interop.PowerPoint.Shape>().ToList();

        // Pairing is by index, so differing counts abort the whole copy. For example, 3 source
        // shapes and 2 target shapes copy nothing.
        if (sourceShapes.Count != targetShapes.Count)
            return;

        for (var i = 0; i < sourceShapes.Count; i++)
        {
            var targetShape = targetShapes[i];
            var sourceShape = sourceShapes[i];

            sourceShape.CopyAnimationTo(targetShape);
        }
    }

    public static void CopyAnimationTo(this Microsoft.Office.Interop.PowerPoint.Shape source, Microsoft.Office.Interop.PowerPoint.Shape target)
    {
        _ = source ?? throw new ArgumentNullException(nameof(source));
        _ = target ?? throw new ArgumentNullException(nameof(target));

        var sourceAnimationSettings = source.AnimationSettings;
        var targetAnimationSettings = target.AnimationSettings;

        if (!sourceAnimationSettings.IsNotNull() || !targetAnimationSettings.IsNotNull())
            return;

        // TimeLine is read by property name through reflection, not through a typed member.
        var sourceTimeline = sourceAnimationSettings.GetPropertyValue<Microsoft.Office.Interop.PowerPoint.TimeLine>("TimeLine");

        // 设置动画
        CopyAnimation(sourceTimeline.MainSequence, source, target);

        // 交互动画
        var sequences = sourceTimeline.InteractiveSequences;
        // Interop collections are 1-based, so the loop runs from Count down to 1; with no
        // interactive sequences it is skipped.
        for (var i = sequences.Count; i > 0; i--)
        {
            CopyAnimation(sequences[i], source, target);
        }
    }

    private static void CopyAnimation(Microsoft.Office.Interop.PowerPoint.Sequence sourceSequence, Microsoft.Office.Interop.PowerPoint.Shape sourceShape, Microsoft.Office.Interop.PowerPoint.Shape targetShape)
    {
        var sourceEffects = sourceSequence.OfType<Microsoft.Office.Interop.PowerPoint.Effect>().ToList();
        var sourceShapeEffects = sourceEffects.Where(effect => effect.Shape.Id == sourceShape.Id).ToList();
        // Target effects are looked up in the source shape's sequence. Only effects the target
        // already has in that same timeline are updated, and none are added.
        var targetShapeEffects = sourceEffects.Where(effect => effect.Shape.Id == targetShape.Id).ToList();

        // With, say, 2 source effects and 1 target effect, this sequence is skipped entirely.
        if (sourceShapeEffects.Count != targetShapeEffects.Count)
            return;

        for (var i = sourceShapeEffects.Count - 1; i >= 0; i--)
        {
            var sourceEffect = sourceShapeEffects[i];
            var targetEffect = targetShapeEffects[i];

            CopyEffect(targetEffect, sourceEffect);
        }
    }
}
