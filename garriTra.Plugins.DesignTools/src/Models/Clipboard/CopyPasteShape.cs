/*
 * Snapshots a PowerPoint shape's name, position and z-order, along with whatever data object is on
 * the clipboard when the snapshot is taken, so that copies of it can be pasted later. Paste first
 * calls ClipboardShapeHelper.GetClipboardDataObject with the live shape. If that call throws, it
 * puts the saved data object back on the clipboard instead. It then pastes into the given
 * collection, moves the copy to the saved position and names it with the next free numeric suffix.
 * It restores the saved z-order only when the copy lands on the same parent as the source.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using garriTra.Helpers.ClipboardHelper;
using garriTra.Helpers.ShapesHelper;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.Models.Clipboard
{
    public class CopyPasteShape
    {
        private string _Name;
        private float _Left;
        private float _Top;
        private int _ZOrderPosition;
        private Shape _Shape;
        private IDataObject _ShapeData;

        /// <summary>
        /// ShapeData holds whatever the clipboard contains at the moment this constructor runs; it
        /// is used only when the live shape can no longer be read.
        /// </summary>
        public CopyPasteShape(Shape shape)
        {
            this.Shape = shape;
            this.Name = shape.Name;
            this.Left = shape.Left;
            this.Top = shape.Top;
            this.ZOrderPosition = shape.ZOrderPosition;
            this.ShapeData = ClipboardGeneralHelper.GetClipboardDataObject();
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public float Left
        {
            get { return _Left; }
            set { _Left = value; }
        }

        public float Top
        {
            get { return _Top; }
            set { _Top = value; }
        }

        public int ZOrderPosition
        {
            get { return _ZOrderPosition; }
            set { _ZOrderPosition = value; }
        }

        public Shape Shape
        {
            get { return _Shape; }
            set { _Shape = value; }
        }

        public IDataObject ShapeData
        {
            get { return _ShapeData; }
            set { _ShapeData = value; }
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

            // Index 1 is the first item, because Office ranges are 1-based.
            var pasteShape = ClipboardShapeHelper.TryPaste(shapes)[1];

            pasteShape.Left = Left;
            pasteShape.Top = Top;
            pasteShape.Name = GetPasteName(shapes);

            // If comparing the parents fails, the copy is treated as being on another slide, so no
            // z-order is restored; the saved ZOrderPosition only makes sense among the source
            // slide's shapes.
            bool sameSlide;
            try
            {
                sameSlide = Shape.Parent == pasteShape.Parent;
            }
            catch (Exception)
            {
                sameSlide = false;
            }

            if (sameSlide)
                ShapeRangeHelper.RestoreZOrderPosition(pasteShape, ZOrderPosition);

            return pasteShape;
        }

        /// <summary>
        ///  return the paste name by the max index of the existing copies
        /// </summary>
        /// <param name="shapes"></param>
        /// <returns></returns>
        private String GetPasteName(Shapes shapes)
        {
            // Every shape whose name matches Name followed by "_digits" (case-insensitive, not
            // anchored) yields its number, and non-matches yield null. Max over int? ignores
            // nulls. Example: Name "Box" with shapes "Box", "Box_2" and "box_5" gives 5, so the
            // result is "Box_6".
            var maxShapeIndex = shapes.OfType<Shape>()
                .Max(eshape =>
                {
                    var reg = new Regex(Name + "_(\\d+)", RegexOptions.IgnoreCase);
                    var match = reg.Match(eshape.Name);

                    if (!match.Success) return (int?)null;

                    return int.Parse(match
                        .Groups[1]
                        .Captures[0] //"Captures" array index is the position of the capture ( we only have 1 in this pattern! ) [1]
                        .ToString());
                });

            // Max returns null when nothing matches or the collection is empty, and
            // Convert.ToInt32(null) is 0, so the first copy becomes Name_1.
            var intmaxIndex = Convert.ToInt32(maxShapeIndex);

            return Name + "_" + Convert.ToString(intmaxIndex + 1);
        }
    }
}
