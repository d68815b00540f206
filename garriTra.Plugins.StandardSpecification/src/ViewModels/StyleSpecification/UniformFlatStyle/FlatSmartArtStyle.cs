/*
 * Flattens SmartArt by calling Reset on the graphic of any shape whose HasSmartArt is true. Every
 * other shape is left untouched.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.StandardSpecification.ViewModels.StyleSpecification.UniformFlatStyle
{
    public class FlatSmartArtStyle : FlatStyle
    {
        public FlatSmartArtStyle()        
        {
            FlatType = FlatType.SmartArt;
        }

        public override void Apply(Shape shape)
        {
            if (shape.HasSmartArt == MsoTriState.msoTrue)
            {
                shape.SmartArt.Reset();
            }
        }
    }
}
