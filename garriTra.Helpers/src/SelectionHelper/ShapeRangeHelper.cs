/*
 * Extension methods that read and change the PowerPoint selection. GetSelectedTextRange builds on
 * GetSelectedShapeRange. Both public TrySelect methods first bring the parent slide, master or
 * layout into view through the private object dispatcher, and only then select. Failures in the
 * shape-range and select paths are logged and swallowed, giving null or no action.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

using MvvmCross;
using MvvmCross.Logging;

namespace garriTra.Helpers.SelectionHelper
{
    public static class ShapeRangeHelper
    {
        public static TextRange GetSelectedTextRange(this Selection selection, bool needChildShapes = true)
        {
            TextRange result = null;

            switch (selection.Type)
            {
                case PpSelectionType.ppSelectionText:
                    {
                        result = selection.TextRange;
                    }
                    break;
                case PpSelectionType.ppSelectionShapes:
                    {
                        var shapeRange = selection.GetSelectedShapeRange();

                        // Only msoTrue yields text; any other tri-state value leaves the result
                        // null.
                        if (shapeRange.HasTextFrame == MsoTriState.msoTrue)
                        {
                            result = shapeRange.TextFrame.TextRange;
                        }
                    }
                    break;
            }

            return result;
        }

        public static ShapeRange GetSelectedShapeRange(this Selection selection, bool needChildShapes = true)
        {
            ShapeRange shapeRange = null;

            try
            {
                var type = selection.Type;

                if ((type == PpSelectionType.ppSelectionShapes) || (type == PpSelectionType.ppSelectionText))
                {
                    // ChildShapeRange holds the picked members inside a group; with
                    // needChildShapes false, the top-level shapes are returned instead.
                    shapeRange = needChildShapes && selection.HasChildShapeRange
                        ? selection.ChildShapeRange
                        : selection.ShapeRange;
                }
            }
            catch (System.Exception ex)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(ex, "fail to get selected shape range.");
            }

            return shapeRange;
        }

        public static void TrySelect(this ShapeRange shapeRange, bool replace =  true)
        {
            try
            {
                if (shapeRange == null)
                {
                    return;
                }

                // The cast binds the call to the private dispatcher below, which switches on the
                // parent's runtime type before the range itself is selected.
                TrySelect((object)shapeRange.Parent);
                // With replace false, msoFalse adds the range to the existing selection instead of
                // replacing it.
                shapeRange.Select(replace ? MsoTriState.msoTrue : MsoTriState.msoFalse);
            }
            catch (System.Exception ex)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(ex, "fail to select shape range");
            }
        }

        public static void TrySelect(this Shape shape, bool replace = true)
        {
            try
            {
                TrySelect((object)shape.Parent);
                shape.Select(replace ? MsoTriState.msoTrue : MsoTriState.msoFalse);
            }
            catch (System.Exception ex)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(ex, "fail to select shape");
            }
        }

        /// <summary>
        /// Parents of any other type are left alone. The Slide branch catches its own errors, but
        /// exceptions from the master and layout branches reach the calling method's catch.
        /// </summary>
        private static void TrySelect(this object comObj)
        {
            switch (comObj)
            {
                case Slide slide:
                    slide.TrySelect();
                    break;
                case Master master:
                    master.TrySelect();
                    break;
                case CustomLayout layout:
                    layout.TrySelect();
                    break;
            }
        }
    }
}
