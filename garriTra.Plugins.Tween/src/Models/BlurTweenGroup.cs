/*
 * Tweens the soft-edge radius between two PowerPoint shapes. The group counts as enabled only when
 * both shapes have a soft edge. Its Size item reads the start and end radius, then sets each
 * generated shape's radius to GetTweenValue for that shape's index.
 */
using System;
using Microsoft.Office.Core;

namespace garriTra.Plugins.Tween.Models
{
    public class BlurTweenGroup:TweenGroup
    {
        protected override bool GetIsEnabled(Microsoft.Office.Interop.PowerPoint.Shape startShape, Microsoft.Office.Interop.PowerPoint.Shape endShape)
        {
            try
            {
                return startShape.SoftEdge.Type!=MsoSoftEdgeType.msoSoftEdgeTypeNone &&endShape.SoftEdge.Type!=MsoSoftEdgeType.msoSoftEdgeTypeNone ;
            }
            catch (Exception)
            {
                // An exception while reading SoftEdge on either shape disables the group instead
                // of propagating.
                return false;
            }
        }


        public class Size : TweenItemWithNumber
        {
            public Size(string name) : base(name) { }
            public override void SetTweenShape(Microsoft.Office.Interop.PowerPoint.Shape startShape, Microsoft.Office.Interop.PowerPoint.Shape endShape)
            {
                StartValue = startShape.SoftEdge.Radius;
                EndValue = endShape.SoftEdge.Radius;
            }

            public override void Apply(ref Microsoft.Office.Interop.PowerPoint.Shape shape, int index)
            {
                shape.SoftEdge.Radius = GetTweenValue(index);
            }
        }
    }
}
