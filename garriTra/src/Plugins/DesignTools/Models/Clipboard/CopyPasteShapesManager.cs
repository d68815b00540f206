/*
 * Keeps a snapshot of the last copied PowerPoint shapes in one shared instance and pastes it onto
 * slides later. CopyShapes records the shapes and wraps each in a CopyPasteShape, ordered by Left.
 * PasteShapesToSlideRange asks each wrapper to paste into a target Shapes collection and then
 * selects the results. ClearOriginalShapes drops the snapshot, so a paste has an effect only after
 * CopyShapes has stored shapes.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Office.Interop.PowerPoint;
using Vanara.Extensions.Reflection;
using System.Collections.Generic;
using System.Linq;
using PowerPointApplication = Microsoft.Office.Interop.PowerPoint.Application;

namespace garriTra.Plugins.DesignTools.Models.Clipboard
{
    /// <summary>
    /// 只用记录最后一次复制的形状
    /// </summary>
    public partial class CopyPasteShapesManager
    {
        private readonly Microsoft.Extensions.Logging.ILogger _logger;
        private List<CopyPasteShape> origShapes;
        private List<Shape> clipboardShapes;
        /// <summary>
        /// Created during type initialization, before Instance first returns, so the ILogger must
        /// already be registered in the MvvmCross IoC container by then.
        /// </summary>
        private static readonly CopyPasteShapesManager _instance = new CopyPasteShapesManager();
        private CopyPasteShapesManager()
        {
            _logger = MvvmCross.Mvx.IoCProvider.Resolve<Microsoft.Extensions.Logging.ILogger>();
        }
        public static CopyPasteShapesManager Instance => _instance;
        /// <summary>
        /// True only after a non-empty copy and until ClearOriginalShapes runs.
        /// </summary>
        public bool HasOriginalShapes => origShapes != null;
        public void CopyShapes(ShapeRange shapeRange)
        {
            clipboardShapes = shapeRange?.OfType<Shape>().ToList();

            // A null or empty range returns here without touching origShapes, so the previous
            // snapshot stays available for pasting.
            if (clipboardShapes == null || clipboardShapes.Count <= 0)
            {
                return;
            }

            this.ConvertClipboardShapeToClipboardShape();
        }
        /// <summary>
        /// 因为剪贴板中的形状和旧剪贴板的形状ID会改变
        /// </summary>
        private void ConvertClipboardShapeToClipboardShape()
        {
            // Ordering by Left means pastes happen left to right; for shapes at Left 300, 50 and
            // 120 the order is 50, 120, 300.
            origShapes = clipboardShapes?.Select((shape) => new CopyPasteShape(shape)).OrderBy((shape) => shape.Left).ToList();
        }
        /// <summary>
        /// Selection not copy!! use ShapeRange
        /// </summary>
        /// <param name="slideRange"></param>
        /// <param name="viewSlide"></param>
        public void PasteShapesToSlideRange(SlideRange slideRange, object viewSlide)
        {
            if (viewSlide is Slide slide)
            {
                // An empty range pastes nothing, not even onto the viewed slide.
                if (slideRange == null || slideRange.Count == 0)
                {
                    return;
                }
                slideRange.OfType<Slide>().ToList().ForEach(s =>
                {
                    var shapeRange = origShapes?.Select((shape) =>
                    {
                        return shape.Paste(s.Shapes);
                    })?.ToList();
                    // Every selected slide gets the copies, but only those on the slide being
                    // viewed are selected.
                    if (s.SlideID == slide.SlideID)
                    {
                        this.CopyPasteShapesToSlide(shapeRange);
                    }
                });

            }
            else
            {
                // Any other view object is read by reflection for a property named Shapes and
                // receives a single paste, which is then selected.
                var slideShapes = viewSlide?.GetPropertyValue<Shapes>("Shapes");
                var shapeRange = origShapes?.Select((shape) =>
                {
                    return shape.Paste(slideShapes);
                }).ToList();
                this.CopyPasteShapesToSlide(shapeRange);


            }

        }

        private void CopyPasteShapesToSlide(IEnumerable<Shape> pastedShapes)
        {
            // Selection failures are logged and swallowed, so the pasted shapes stay on the slide.
            try
            {
                // msoFalse adds each pasted shape to the selection instead of replacing it.
                pastedShapes?.ToList().ForEach(shape => shape.Select(Microsoft.Office.Core.MsoTriState.msoFalse));
            }
            catch (System.Exception e)
            {
                _logger.LogError(e, "fail to select pasted shapes");
            }
        }

        private void AddBackgroundTransparency(IEnumerable<Shape> pastedShapes)
        {
            try
            {
                using (var enumPastedShapes = pastedShapes.GetEnumerator())
                {
                    while (enumPastedShapes.MoveNext())
                    {
                        var shape = enumPastedShapes.Current;
                        // Each shape is hidden in turn; a failure stops the loop and is logged
                        // under this method's name.
                        shape.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
                    }
                }
            }
            catch (System.Exception e)
            {
                _logger.LogError(e, $"{System.Reflection.MethodInfo.GetCurrentMethod().Name}");
            }

        }
        /// <summary>
        /// 清除复制的形状
        /// </summary>
        public void ClearOriginalShapes()
        {
            origShapes = null;
        }

    }
}
