/*
 * Collects the colors a PowerPoint shape uses as lazy sequences of ColorFormatModel, each tagged
 * Fill, Line or Text and tied to the given ShapeModel. Each public method has one overload for the
 * PowerPoint interop type and one for the Office Core type. The fill and line overloads wrap their
 * argument in Models.FillFormat or Models.LineFormat, so a single private enumerator serves both.
 * GetColorFormatsFromShape chains fill colors before line colors. Every method is an iterator, so
 * no COM property is read until the caller enumerates, and each new enumeration reads them again.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using garriTra.Plugins.UniformColor.Models;

using LineFormat = Microsoft.Office.Interop.PowerPoint.LineFormat;
using _LineFormat = Microsoft.Office.Core.LineFormat;
using FillFormat = Microsoft.Office.Interop.PowerPoint.FillFormat;
using _FillFormat = Microsoft.Office.Core.FillFormat;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using _Shape = Microsoft.Office.Core.Shape;

using TextFrame = Microsoft.Office.Interop.PowerPoint.TextFrame;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;
using _TextFrame2 = Microsoft.Office.Core.TextFrame2;
using TextRange = Microsoft.Office.Interop.PowerPoint.TextRange;
using iXTextRange = Microsoft.Office.Core.TextRange2;


namespace garriTra.Plugins.UniformColor.Helpers
{
    public class ColorFormatsHelper
    {
        public static IEnumerable<ColorFormatModel> GetColorFormatsFromFillFormat(FillFormat fillFormat, ShapeModel shape) => EnumerateFillColors(new Models.FillFormat(fillFormat), shape);
        public static IEnumerable<ColorFormatModel> GetColorFormatsFromFillFormat(_FillFormat fillFormat, ShapeModel shape) => EnumerateFillColors(new Models.FillFormat(fillFormat), shape);

        /// <summary>
        /// Yields nothing unless the fill is visible. Background, mixed, picture and textured fills
        /// also yield nothing, and so does any fill type not listed in the switch.
        /// </summary>
        static IEnumerable<ColorFormatModel> EnumerateFillColors(Models.FillFormat fillFormat, ShapeModel shape)
        {
            // Only msoTrue passes this check, so a mixed or other tri-state visibility yields
            // nothing.
            if (fillFormat.Visible != MsoTriState.msoTrue) yield break;

            switch (fillFormat.Type)
            {
                case MsoFillType.msoFillBackground:
                case MsoFillType.msoFillMixed:
                case MsoFillType.msoFillPicture:
                case MsoFillType.msoFillTextured: break;
                case MsoFillType.msoFillGradient:
                    {
                        // Yields one Fill model per stop, in collection order, so a three-stop
                        // gradient gives three models. OfType skips any element that is not a
                        // GradientStop.
                        foreach (var t in fillFormat.GradientStops.OfType<GradientStop>())
                            yield return new ColorFormatModel(t.Color, ColorKind.Fill, shape);
                        break;
                    }
                case MsoFillType.msoFillSolid:
                    yield return new ColorFormatModel(fillFormat.ForeColor, ColorKind.Fill, shape);
                    break;
                // A pattern has two colors, so this yields two models, foreground first.
                case MsoFillType.msoFillPatterned:
                    yield return new ColorFormatModel(fillFormat.ForeColor, ColorKind.Fill, shape);
                    yield return new ColorFormatModel(fillFormat.BackColor, ColorKind.Fill, shape);
                    break;
            }
        }


        public static IEnumerable<ColorFormatModel> GetColorFormatsFromLineFormat(LineFormat lineFormat, ShapeModel shape) => EnumerateLineColors(new Models.LineFormat(lineFormat), shape);
        public static IEnumerable<ColorFormatModel> GetColorFormatsFromLineFormat(_LineFormat lineFormat, ShapeModel shape) => EnumerateLineColors(new Models.LineFormat(lineFormat), shape);

        /// <summary>
        /// Yields at most one Line model: it needs a visible line and a foreground color that is
        /// not mixed.
        /// </summary>
        static IEnumerable<ColorFormatModel> EnumerateLineColors(Models.LineFormat lineFormat, ShapeModel shape)
        {
            if (lineFormat.Visible != MsoTriState.msoTrue) yield break;
            // A mixed line color has no single value to report, so it is dropped rather than
            // returned as an entry.
            if (lineFormat.ForeColor.Type == MsoColorType.msoColorTypeMixed) yield break;

            yield return new ColorFormatModel(lineFormat.ForeColor, ColorKind.Line, shape);
        }

        /// <summary>
        /// Fill entries always come before line entries. For example, a solid fill with a visible
        /// line yields two models, the fill first.
        /// </summary>
        public static IEnumerable<ColorFormatModel> GetColorFormatsFromShape(Shape instance, ShapeModel shape)
        {
            foreach (ColorFormatModel cf in GetColorFormatsFromFillFormat(instance.Fill, shape)) yield return cf;

            foreach (ColorFormatModel cf in GetColorFormatsFromLineFormat(instance.Line, shape)) yield return cf;
        }
        /// <summary>
        /// Same ordering as the interop overload, applied to Office Core shapes.
        /// </summary>
        public static IEnumerable<ColorFormatModel> GetColorFormatsFromShape(_Shape instance, ShapeModel shape)
        {
            foreach (ColorFormatModel cf in GetColorFormatsFromFillFormat(instance.Fill, shape)) yield return cf;

            foreach (ColorFormatModel cf in GetColorFormatsFromLineFormat(instance.Line, shape)) yield return cf;
        }





        /// <summary>
        /// A frame without text yields nothing. A single model covers uniformly colored text. When
        /// the color of the whole range is mixed, it yields one model per character, duplicates
        /// included, so "Hello" in two colors gives five models.
        /// </summary>
        public static IEnumerable<ColorFormatModel> GetColorFormatsFromTextFrame(TextFrame textFrame, Models.ShapeModel shape)
        {
            if (textFrame.HasText != MsoTriState.msoTrue) yield break;

            var textRange = textFrame.TextRange;
            if (textFrame.TextRange.Font.Color.Type == MsoColorType.msoColorTypeMixed)
            {
                foreach (var t in textRange.Characters().OfType<TextRange>())
                    yield return new ColorFormatModel(t.Font.Color, ColorKind.Text, shape);
            }
            else
            {
                yield return new ColorFormatModel(textRange.Font.Color, ColorKind.Text, shape);
            }
        }

        /// <summary>
        /// Reads colors through Font.Fill and always returns both ForeColor and BackColor. A
        /// uniform range therefore gives two models, and a mixed range of n characters gives 2n.
        /// </summary>
        public static IEnumerable<ColorFormatModel> GetColorFormatsFromTextFrame(TextFrame2 textFrame, Models.ShapeModel shape)
        {
            if (textFrame.HasText != MsoTriState.msoTrue) yield break;

            var textRange = textFrame.TextRange;
            var fillFormat = textRange.Font.Fill;
            if (fillFormat.Type == MsoFillType.msoFillMixed)
            {
                // Each character range is read separately, so its own fill can be taken even when
                // the whole range reports a mixed fill.
                foreach (var t in textRange.get_Characters(-1, -1).OfType<iXTextRange>())
                {
                    var _fillFormat = t.Font.Fill;
                    yield return new ColorFormatModel(_fillFormat.ForeColor, ColorKind.Text, shape);
                    yield return new ColorFormatModel(_fillFormat.BackColor, ColorKind.Text, shape);
                }
            }
            else
            {
                yield return new ColorFormatModel(fillFormat.ForeColor, ColorKind.Text, shape);
                yield return new ColorFormatModel(fillFormat.BackColor, ColorKind.Text, shape);
            }
        }

        /// <summary>
        /// Same logic as the interop TextFrame2 overload, for the Office Core text frame type.
        /// </summary>
        public static IEnumerable<ColorFormatModel> GetColorFormatsFromTextFrame(_TextFrame2 textFrame, Models.ShapeModel shape)
        {
            if (textFrame.HasText != MsoTriState.msoTrue) yield break;

            var textRange = textFrame.TextRange;
            var fillFormat = textRange.Font.Fill;
            if (fillFormat.Type == MsoFillType.msoFillMixed)
            {
                foreach (var t in textRange.get_Characters(-1, -1).OfType<iXTextRange>())
                {
                    var _fillFormat = t.Font.Fill;
                    yield return new ColorFormatModel(_fillFormat.ForeColor, ColorKind.Text, shape);
                    yield return new ColorFormatModel(_fillFormat.BackColor, ColorKind.Text, shape);
                }
            }
            else
            {
                yield return new ColorFormatModel(fillFormat.ForeColor, ColorKind.Text, shape);
                yield return new ColorFormatModel(fillFormat.BackColor, ColorKind.Text, shape);
            }
        }
    }
}
