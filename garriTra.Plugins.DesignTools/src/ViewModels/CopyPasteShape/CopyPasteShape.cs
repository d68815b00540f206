/*
 * Holds one copied slide shape with its name, position, stacking position and a clipboard data
 * object, and pastes it back into a shape collection. Paste puts the shape's data on the clipboard
 * and pastes it. It then moves the result to the saved Left and Top and gives it a new numbered
 * name. Only when the copy lands on the source's slide does it restore the z-order, through
 * ShapeRangeHelper.
 */
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Text.RegularExpressions;
using garriTra.Helpers.ClipboardHelper;
using System.Linq;
using System.Windows.Forms;
using garriTra.Helpers.ShapesHelper;

namespace garriTra.Plugins.DesignTools.ViewModels.CopyPasteShape
{
    public class CopyPasteShape
    {
        /// <summary>
        /// Separator between the copied name and its numeric suffix, as in Box_2.
        /// </summary>
        private const string ConnectString = "_";

        public String Name { get; set; }
        public float Left
        {
            get; set;
        }
        public float Top
        {
            get; set;
        }

        public int ZOrderPosition
        {
            get; set;
        }

        public Shape Shape { get; set; }

        public IDataObject ShapeData { get; set; }

        public CopyPasteShape(Shape shape)
        {
            Shape = shape;
            Name = shape.Name;
            Left = shape.Left;
            Top = shape.Top;
            ZOrderPosition = shape.ZOrderPosition;
            // This data object is taken at construction and is what Paste puts back on the
            // clipboard when the ClipboardShapeHelper call throws.
            ShapeData = ClipboardGeneralHelper.GetClipboardDataObject();
        }

        public Shape Paste(Shapes shapes)
        {
            try
            {
                ClipboardShapeHelper.GetClipboardDataObject(Shape);
            }
            catch (Exception)
            {
                ClipboardGeneralHelper.SetClipboardDataObject(ShapeData);
            }
            // Paste returns a range, and index 1 is its first shape because COM collections count
            // from 1.
            var shape = shapes.Paste()[1];
            shape.Left = Left;
            shape.Top = Top;
            shape.Name = GenerateShapeName(shapes);
            bool sameSlide;
            try
            {
                // A comparison that throws counts as a different slide, so the z-order is left as
                // pasted.
                sameSlide = Shape.Parent == shape.Parent;
            }
            catch (Exception)
            {
                sameSlide = false;
            }

            if (sameSlide)
            {
                ShapeRangeHelper.RestoreShapeZOrderPostion(shape, ZOrderPosition);
            }
            return shape;
        }

        /// <summary>
        /// if the same shape name exist in current page, generate new name format like origin name_[num]
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        private string GenerateShapeName(Shapes shape)
        {
            var copiedShapeName = Name;
            // Takes the highest numeric suffix among names matching Name_<digits>, ignoring case.
            // Names that don't match, or whose digits overflow int, count as 0. For Box with Box_1
            // and box_3 present, max is 3 and the result is Box_4. A suffix is always added,
            // giving Box_1 when nothing matches.
            var max = shape.Cast<Shape>().Select(eshape =>
            {
                var reg = new Regex("^" + Regex.Escape(copiedShapeName) + "_(\\d+)$", RegexOptions.IgnoreCase);
                var match = reg.Match(eshape.Name);
                int result;
                if (!match.Success || !int.TryParse(match.Groups[1].Value, out result))
                {
                    return 0;
                }
                return result;
            }
            ).DefaultIfEmpty(0).Max();
            return copiedShapeName + ConnectString + Convert.ToString(max + 1);
        }
    }
}
