/*
 * Process-wide store for the shapes from the last copy, used to paste them onto one or more
 * slides. CopyShapes wraps each shape of a range in a CopyPasteShape and sorts them by z-order.
 * PasteShapesToSlideRange pastes every stored shape into each target in that order and selects the
 * copies on the active slide. The stored list stays until ClearOriginalShapes sets it to null,
 * which HasOriginalShapes reports, so callers can check it before pasting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garriTra.Helpers.ComHelper;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using MvvmCross.Logging;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.DesignTools.Models.Clipboard
{
    public class CopyPasteShapesManager
    {
        private readonly IMvxLog _log;

        /// <summary>
        /// Null means nothing has been copied; otherwise the list is ordered by ascending
        /// ZOrderPosition.
        /// </summary>
        private List<CopyPasteShape> OriginalShapes;
        private List<Shape> _shapesToCopyPasteHandler;

        /// <summary>
        /// The instance is created eagerly when the class is first used, and the constructor
        /// resolves the logger from the MvvmCross IoC provider, so that provider must be set up
        /// before then.
        /// </summary>
        private static readonly CopyPasteShapesManager instance = new CopyPasteShapesManager();


        private CopyPasteShapesManager()
        {
            this._log = Mvx.IoCProvider.GetSingleton<IMvxLog>();
        }

        public static CopyPasteShapesManager Instance
        {
            get { return instance; }
        }

        public bool HasOriginalShapes
        {
            get { return OriginalShapes != null; }
        }

        public void CopyShapes(ShapeRange shapeRange)
        {
            _shapesToCopyPasteHandler = shapeRange.OfType<Shape>().ToList();
            // ToList never returns null; an empty range returns early and leaves any earlier copy
            // in place.
            if (_shapesToCopyPasteHandler == null || _shapesToCopyPasteHandler.Count <= 0) return;

            // Sorting back-to-front means Paste is called for the lowest shape first.
            OriginalShapes = _shapesToCopyPasteHandler
                .Select(shape => new CopyPasteShape(shape))
                .OrderBy(shape => shape.ZOrderPosition)
                .ToList();
        }

        /// <summary>
        /// A Slide view pastes into every slide of the range and selects only on the one whose
        /// SlideID matches the view. Any other view object is read late-bound through its Shapes
        /// property and gets a single paste.
        /// </summary>
        public void PasteShapesToSlideRange(SlideRange slideRange, object viewSlide)
        {
            if (viewSlide is Slide activeSlide)
            {
                if (slideRange == null || slideRange.Count == 0) return;

                var slides = slideRange.OfType<Slide>().ToList();

                foreach (var slide in slides)
                {
                    var pastShapes = OriginalShapes.Select(shape => shape.Paste(slide.Shapes)).ToList();
                    // Slides are matched by SlideID rather than by reference, since separate COM
                    // wrappers can stand for the same slide.
                    if (slide.SlideID == activeSlide.SlideID)
                        SelectGotoPasteShapes(pastShapes);
                }
            }
            else
            {
                var shapes = viewSlide.InvokeGetProperty<Shapes>("Shapes");
                var pastShapes = OriginalShapes.Select(shape => shape.Paste(shapes)).ToList();
                SelectGotoPasteShapes(pastShapes);
            }
        }

        private void SelectGotoPasteShapes(IEnumerable<Shape> pastShapes)
        {
            try
            {
                foreach (var item in pastShapes)
                {
                    // Passing msoFalse adds each shape to the current selection instead of
                    // replacing it, so all pasted copies end up selected together. Failures are
                    // logged and not rethrown.
                    item.Select(MsoTriState.msoFalse);
                }
            }
            catch (Exception ex)
            {
                 _log.Error(ex, "fail to select pasted shapes");
            }
        }

        public void ClearOriginalShapes()
        {
            OriginalShapes = null;
        }
    }
}
