/*
 * Keeps the shapes last copied from a selection and pastes them onto one or more slides. A
 * non-empty CopyShapes call must come first, since the paste path reads the copied list without a
 * null check; CanExecutePasteShapes reports whether it has. After pasting, the new shapes are
 * selected only when one slide was targeted and that slide is the one in view.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.PowerPoint;
using System.Linq;
using Microsoft.Office.Core;

using Log = garriTra.Logger.Log;

namespace garriTra.Plugins.DesignTools.ViewModels.CopyPasteShape
{
    public class CopyPasteShapesManager
    {
        /// <summary>
        /// Null until the first non-empty copy, then sorted by ascending ZOrderPosition so shapes
        /// are pasted lowest first.
        /// </summary>
        private List<CopyPasteShape> _originalShapes;

        private List<Slide> _selectedSlides;

        private List<Shape> _selectShapes;

        public bool CanExecutePasteShapes => _originalShapes != null;

        public void CopyShapes(ShapeRange shapeRange)
        {
            _selectShapes = shapeRange.Cast<Shape>().ToList();
            // An empty range returns here and leaves any earlier copy in place.
            if (_selectShapes == null || _selectShapes.Count <= 0)
            {
                return;
            }
            CopySelectedShapes();
        }

        private void CopySelectedShapes()
        {

            _originalShapes = _selectShapes.Select(shape => new CopyPasteShape(shape)).OrderBy(shape => shape.ZOrderPosition).ToList();
        }

        public void PasteShapesToSlideRange(SlideRange slideRange, object viewSlide)
        {
            if (slideRange == null || slideRange.Count == 0)
            {
                return;
            }
            _selectedSlides = slideRange.Cast<Slide>().ToList();
            var currentslide = viewSlide as Slide;
            List<Shape> pastedSahpes = null;
            foreach (var slide in _selectedSlides)
            {
                // Every slide receives all copied shapes, but only the last slide's pasted shapes
                // are kept. That is enough because selection happens only when a single slide was
                // targeted.
                pastedSahpes = _originalShapes.Select(shape => shape.Paste(((_Slide)slide).Shapes)).ToList();
            }
            SelectPasteShapes(slideRange, pastedSahpes, currentslide);
        }

        private void SelectPasteShapes(SlideRange slideRange, List<Shape> pastedShapes, Slide currentSlide)
        {
            if (pastedShapes == null || slideRange.Count != 1)
            {
                return;
            }
            var id = ((_Slide)_selectedSlides[0]).SlideID;
            // A null current slide makes this comparison false, so nothing is selected.
            if (!id.Equals(((_Slide)currentSlide)?.SlideID))
            {
                return;
            }
            try
            {
                foreach (var shape in pastedShapes)
                {
                    // msoFalse adds each shape to the selection instead of replacing it, so all
                    // pasted shapes end up selected together. A failure is logged, not rethrown.
                    shape.Select(MsoTriState.msoFalse);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex,"fail to select pasted shapes");
            }
        }
    }
}
