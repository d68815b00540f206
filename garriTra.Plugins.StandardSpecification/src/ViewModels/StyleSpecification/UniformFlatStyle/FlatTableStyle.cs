/*
 * Flattens a table by applying a fixed table style id to shapes whose HasTable is true. Everything
 * else is skipped.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.StandardSpecification.ViewModels.StyleSpecification.UniformFlatStyle
{
    public class FlatTableStyle : FlatStyle
    {
        public FlatTableStyle()
        {
            FlatType = FlatType.Table;
        }

        public override void Apply(Shape shape)
        {
            if (shape.HasTable == MsoTriState.msoTrue)
            {
                // Passing false for SaveFormatting drops the cell formatting the table already
                // had.
                shape.Table.ApplyStyle("{5C22544A-7EE6-4342-B048-85BDC9FD1C3A}", false);
            }
        }
    }
}
