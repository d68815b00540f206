/*
 * Flattens an ordinary shape. It strips 3D, shadow, reflection, soft edge and glow effects, and
 * turns a visible fill into a solid fill.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.StandardSpecification.ViewModels.StyleSpecification.UniformFlatStyle
{
    public class FlatShapeStyle : FlatStyle
    {
        public FlatShapeStyle()
        {
            FlatType = FlatType.Shape;
        }

        public override void Apply(Shape shape)
        {
            // Each effect is written only when present, so shapes without it are left as they are.
            if (shape.ThreeD.Visible == MsoTriState.msoTrue)
                shape.ThreeD.Visible = MsoTriState.msoFalse;
            if (shape.Shadow.Visible == MsoTriState.msoTrue)
                shape.Shadow.Visible = MsoTriState.msoFalse;
            if (shape.Reflection.Type != MsoReflectionType.msoReflectionTypeNone)
                shape.Reflection.Type = MsoReflectionType.msoReflectionTypeNone;
            if (shape.SoftEdge.Type != MsoSoftEdgeType.msoSoftEdgeTypeNone)
                shape.SoftEdge.Type = MsoSoftEdgeType.msoSoftEdgeTypeNone;
            // Glow is removed by setting its radius to zero, only when a glow is present.
            if (shape.Glow.Radius > 0)
                shape.Glow.Radius = 0;
            // Solid runs only on a visible fill, so shapes with no fill do not gain one.
            if (shape.Fill.Visible == MsoTriState.msoTrue)
                 shape.Fill.Solid();
        }
    }
}
