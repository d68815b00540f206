/*
 * Splits the text shapes in the current selection into one shape per paragraph or per character,
 * and combines several text shapes back into one. Both commands read the parent view model's
 * ShapeRange and pass their work to its HandleWithUndoAndActive under the command's name.
 * Splitting duplicates the source once per piece through CreateSegmentShape, trims each copy to
 * one paragraph or character, lays the copies out from the source's top-left corner and then
 * deletes the source. Combining adds one textbox and moves each source's text into it through
 * MergeShapeText, which goes through the clipboard.
 */
using ApplicationHelper = garriTra.Helpers.ApplicationHelper;
using System;
using System.Linq;
using MvvmCross.Commands;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Plugins.DesignTools.Models.Split;
using garriTra.Helpers;
using Microsoft.Office.Core;
using PPT = Microsoft.Office.Interop.PowerPoint;
using Vanara.Extensions.Reflection;

namespace garriTra.Plugins.DesignTools.ViewModels.Modules
{
    public class SplitViewModel : BasicViewModel
    {
        public SplitViewModel() : base(DesignToolsKind.Split, ApplicationHelper.Version.Wps, 1)
        {
        }
        
        private IMvxCommand<SplitKind>  _splitShapesCommand;

        /// <summary>
        /// Created once on first access. It can run only while the parent reports a selected shape,
        /// and the SplitKind argument chooses between character and paragraph splitting.
        /// </summary>
        public IMvxCommand<SplitKind>  SplitShapesCommand =>
            _splitShapesCommand ?? (_splitShapesCommand = new MvxCommand<SplitKind>(async a =>
            {
                #region Code
                if (ParentViewModel == null) return;
                await ParentViewModel.HandleWithUndoAndActive(() =>
                {
                    // In paragraph mode this filter first rewrites each line break "\v" as a
                    // paragraph mark "\r", so soft breaks also become split points; the shape's
                    // text is therefore edited while filtering.
                    bool HasSplittableText(PPT.Shape shape)
                    {
                        var range = shape.TextFrame.TextRange;
                        if (a == SplitKind.Character)
                        {
                            return range.Text.Length > 1;
                        }

                        if (range.Text.Contains("\v"))
                        {
                            // Walks from the last character down to the second, so a "\v" in the
                            // first position, or one right after "\r", is left unchanged.
                            for (var i = range.Text.Length; i > 1; i--)
                            {
                                if (range.Characters(i, 1).Text == "\v" && range.Characters(i - 1, 1).Text != "\r")
                                {
                                    range.Characters(i, 1).Text = "\r";
                                }
                            }
                        }

                        return range.Paragraphs(-1, -1).Count > 1;
                    }

                    var shapes = ParentViewModel.ShapeRange.OfType<PPT.Shape>().Where(shape =>
                        shape.HasTextFrame == MsoTriState.msoTrue &&
                        shape.TextFrame.HasText == MsoTriState.msoTrue &&
                        HasSplittableText(shape));
                    // ToList runs the filter, and with it the line-break rewrite, on every shape
                    // before any shape is duplicated or deleted.
                    foreach (var shape in shapes.ToList())
                    {
                        // left and top hold the running position of the next piece, starting at
                        // the source's top-left corner.
                        var left = shape.Left;
                        var top = shape.Top;
                        var run = shape.TextFrame.TextRange;
                        var count = run.Paragraphs(-1, -1).Count;
                        for (var i = 0; i < count; i++)
                        {
                            // i is zero-based while PowerPoint text ranges are one-based, hence i
                            // + 1.
                            var para = run.Paragraphs(i + 1, 1);
                            if (string.IsNullOrWhiteSpace(para.Text)) continue;
                            if (a == SplitKind.Character)
                            {
                                // Each paragraph becomes one row of character shapes that starts
                                // again at the source's left edge.
                                left = shape.Left;
                                var charCount = para.Characters(-1, -1).Count;
                                // Row height starts at the paragraph's bound height and grows to
                                // the tallest character shape, so the next row starts below it.
                                var height = para.BoundHeight;
                                for (var j = 0; j < charCount; j++)
                                {
                                    if (string.IsNullOrWhiteSpace(para.Characters(j + 1, 1).Text)) continue;
                                    var s1 = CreateSegmentShape(shape, i, j, left, top);
                                    // Unwrapped and sized to fit, each copy's Width is exactly the
                                    // step to the next character.
                                    s1.TextFrame.WordWrap = MsoTriState.msoFalse;
                                    s1.TextFrame.AutoSize = PPT.PpAutoSize.ppAutoSizeShapeToFitText;
                                    left += s1.Width;
                                    height = s1.Height > height ? s1.Height : height;
                                }

                                top += height;
                            }
                            else
                            {
                                var s1 = CreateSegmentShape(shape, i, null, left, top);
                                // Fit-to-text sizing and wrapping make s1.Height cover only this
                                // paragraph, so the next one stacks directly beneath.
                                if ((PPT.PpAutoSize)shape.TextFrame.AutoSize != PPT.PpAutoSize.ppAutoSizeShapeToFitText)
                                {
                                    s1.TextFrame.AutoSize = PPT.PpAutoSize.ppAutoSizeShapeToFitText;
                                }
                                if (shape.TextFrame.WordWrap == MsoTriState.msoFalse)
                                {
                                    s1.TextFrame.WordWrap = MsoTriState.msoTrue;
                                }
                                top += s1.Height;
                            }
                        }

                        // Deleted only after all its pieces exist, since each piece is a duplicate
                        // of it.
                        shape.Delete();
                    }
                }, nameof(SplitShapesCommand));
                #endregion
            }, a => ParentViewModel?.IsShapeSelected == true));


        private IMvxCommand<SplitKind> _combineShapesCommand;

        public IMvxCommand<SplitKind> CombineShapesCommand =>
            _combineShapesCommand ?? (_combineShapesCommand = new MvxCommand<SplitKind>(async a =>
            {
                #region Code
                if (ParentViewModel == null) return;
                await ParentViewModel.HandleWithUndoAndActive(() =>
                {
                    var shapes = ParentViewModel.ShapeRange.OfType<PPT.Shape>().Where(shape =>
                        shape.HasTextFrame == MsoTriState.msoTrue &&
                        shape.TextFrame.HasText == MsoTriState.msoTrue &&
                        !string.IsNullOrWhiteSpace(shape.TextFrame.TextRange.Text));
                    var spList = shapes.ToList();
                    // With fewer than two text shapes nothing changes.
                    if (spList.Count < 2) return;
                    float ttlWidth, maxHeight;
                    // Character mode puts the texts side by side: widths 40 and 60 with heights 20
                    // and 30 give a 100 by 30 box. Paragraph mode stacks them, taking the widest
                    // width and the summed height.
                    if (a == SplitKind.Character)
                    {
                        ttlWidth = spList.Sum(b => b.Width);
                        maxHeight = spList.Max(b => b.Height);
                    }
                    else
                    {
                        ttlWidth = spList.Max(b => b.Width);
                        maxHeight = spList.Sum(b => b.Height);
                    }

                    var startShape = spList.First();
                    // The textbox is placed at the first shape's position and added to the active
                    // view's slide, whose Shapes collection is read through reflection.
                    var newShape = ParentViewModel.ActiveWindow.View.Slide.GetPropertyValue<PPT.Shapes>("Shapes").AddTextbox(
                        MsoTextOrientation.msoTextOrientationHorizontal, startShape.Left, startShape.Top, ttlWidth, maxHeight);
                    newShape.TextFrame.AutoSize = PPT.PpAutoSize.ppAutoSizeShapeToFitText;
                    if (a == SplitKind.Character)
                    {
                        newShape.TextFrame.WordWrap = MsoTriState.msoFalse;
                    }

                    // Texts are appended in selection order, and each source is removed right
                    // after its text has moved.
                    foreach (var s1 in spList)
                    {
                        MergeShapeText(s1, newShape, a == SplitKind.Paragraph);
                        s1.Delete();
                    }
                    newShape.Select(MsoTriState.msoTrue);
                }, nameof(CombineShapesCommand));
                #endregion
            }, a =>ParentViewModel?.IsShapeSelected == true));


        /// <summary>
        /// count is the zero-based paragraph to keep, and j, when set, the zero-based character
        /// within it. With 4 paragraphs and count 1, deleting paragraph 1 leaves the target first,
        /// then deleting 2 paragraphs from the second leaves only the target.
        /// </summary>
        internal static PPT.Shape CreateSegmentShape(PPT.Shape shape, int count, int? j, float left, float top)
        {
            // Duplicate returns a shape range whose first item is the copy, carrying the source's
            // formatting.
            var s = shape.Duplicate()[1];
            s.Left = left;
            s.Top = top;
            var pNum = s.TextFrame.TextRange.Paragraphs(-1, -1).Count;
            if (count > 0)
            {
                s.TextFrame.TextRange.Paragraphs(1, count).Delete();
            }

            if (count < pNum - 1)
            {
                s.TextFrame.TextRange.Paragraphs(2, pNum - count - 1).Delete();
            }
            if (j != null)
            {
                // Characters are trimmed the same way: with 5 characters and j 2, characters 1 and
                // 2 go, then 2 characters from the second, leaving one.
                var jNum = s.TextFrame.TextRange.Characters(-1, -1).Count;
                if (j > 0)
                {
                    s.TextFrame.TextRange.Characters(1, (int) j).Delete();
                }

                if (j < jNum - 1)
                {
                    s.TextFrame.TextRange.Characters(2, jNum - (int) j - 1).Delete();
                }
            }

            // Called before returning, because the split loop reads the copy's Width and Height
            // right away.
            s.RefreshLayout();
            return s;
        }

        /// <summary>
        /// Appends the text of s1 to newShape; extPara makes each appended text begin a new
        /// paragraph.
        /// </summary>
        internal static void MergeShapeText(PPT.Shape s1, PPT.Shape newShape, bool extPara)
        {
            var sRun = s1.TextFrame.TextRange;
            var ttl = sRun.Text;
            var target = newShape.TextFrame.TextRange;
            if (extPara)
            {
                var targetText = target.Text;
                // A "\r" is added only when the target already holds text not ending in one, so
                // the first source does not start with an empty paragraph.
                if (!string.IsNullOrEmpty(targetText) && targetText.Length > 0 && target.Text.Last() != '\r')
                {
                    target.InsertAfter("\r");
                }
            }
            // The plain text is inserted to get a range at the end, then Paste replaces that range
            // with the clipboard copy so the source formatting is kept; whatever was on the
            // clipboard is overwritten.
            sRun.Copy();
            target.InsertAfter(ttl).Paste();
            newShape.RefreshLayout();
        }
    }
}
