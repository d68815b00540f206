/*
 * Pastes a copy of a PowerPoint shape at the position it had when this object was built, and gives
 * the copy a numbered name. The constructor records the shape's name, left, top and stacking
 * position, plus whatever the clipboard holds at that moment. Paste first tries to copy the live
 * shape. If that throws, it puts the stored clipboard data back instead. It then pastes, moves and
 * renames the result, and restores the original's stacking position when needed.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.Models.Clipboard
{
    public class CopyPasteShape
    {
        private string _name;
        private float _left;
        private float _top;
        private int _zOrderPosition;
        private Shape _shape;
        private IDataObject _shapeData;
        public CopyPasteShape(Shape shape)
        {
            Shape = shape;
            Name = shape.Name;
            Left = shape.Left;
            Top = shape.Top;
            ZOrderPosition = shape.ZOrderPosition;
            // This captures the clipboard as it is at construction, which is not necessarily this
            // shape; Paste uses it only when copying the live shape throws.
            ShapeData = System.Windows.Forms.Clipboard.GetDataObject();
        }

        public string Name
        {
            get => _name;
            set => _name = value;
        }

        public float Left
        {
            get => _left;
            set => _left = value;
        }

        public float Top
        {
            get => _top;
            set => _top = value;
        }

        public int ZOrderPosition
        {
            get => _zOrderPosition;
            set => _zOrderPosition = value;
        }

        public Shape Shape
        {
            get => _shape;
            set => _shape = value;
        }

        public IDataObject ShapeData
        {
            get => _shapeData;
            set => _shapeData = value;
        }

        public Shape Paste(Shapes shapes)
        {
            try
            {
                Shape.Copy();
            }
            catch (Exception)
            {
                var data = ShapeData;
                if (data != null)
                {
                    System.Windows.Forms.Clipboard.SetDataObject(data);
                }
            }

            // Paste returns a range and index 1 is its first shape, because PowerPoint interop
            // collections are 1-based.
            var newShape = shapes?.Paste()[1];
            newShape.Left = Left;
            newShape.Top = Top;
            newShape.Name = GetNewName(shapes);

            // A fresh paste lands on top; when the original and the new shape share a position,
            // the original is sent backward until it is back at the stored stacking position.
            bool samePosition;
            try
            {
                samePosition = Shape.ZOrderPosition == newShape.ZOrderPosition;
            }
            catch (Exception)
            {
                samePosition = false;
            }

            if (samePosition)
            {
                // Each send-backward step lowers the original by one place until it reaches the
                // stacking position recorded in the constructor.
                while (Shape.ZOrderPosition > ZOrderPosition)
                {
                    Shape.ZOrder(Microsoft.Office.Core.MsoZOrderCmd.msoSendBackward);
                }
            }
            return newShape;
        }

        #region private methods
        private string GetNewName(Shapes shape)
        {
            // The pattern is the stored name, optional whitespace, then digits, ignoring case;
            // with name "Box" it matches "Box 3" and "box12".
            var reg = new Regex($@"{Regex.Escape(_name ?? string.Empty)}\s*(\d+)", RegexOptions.IgnoreCase);
            var maximum = shape?.OfType<Shape>().Max(eshape =>
            {
                var match = reg.Match(eshape.Name);
                if (!match.Success)
                {
                    return (int?)null;
                }

                // Max compares the numbers, so 10 ranks above 9.
                return int.Parse(match.Groups[1].Captures[0].Value);
            });
            // Shapes that don't match give null, which Max skips, so no match gives "Box1"; with
            // "Box 3" and "Box12" present the result is "Box13".
            return $"{_name}{(maximum ?? 0) + 1}";
        }
        #endregion
    }
}
