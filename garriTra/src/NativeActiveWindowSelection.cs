/*
 * Reads and edits the selection in PowerPoint's active window for callers that pass an
 * INative.Message: it reports the selection kind, lists selected slides, shapes or their texts,
 * and replaces the selected text. Each public method runs its work inside NativeHelper.Try with
 * the incoming message. Each call reads the selection fresh from _addin, which is the only state
 * kept. Shapes and texts come back as a pair: the top-level items, plus the child shapes when a
 * child range exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra;

public class NativeActiveWindowSelection
{
    private readonly IAddin _addin;

    public NativeActiveWindowSelection(IAddin addin)
    {
        _addin = addin;
    }

    public object GetType(INative.Message config)
    {
        return NativeHelper.Try<object>(config, () => Task.FromResult<object>(new Result<PpSelectionType>(_addin.Application.ActiveWindow.Selection.Type)));
    }

    public object GetSlides(INative.Message config)
    {
        return NativeHelper.Try(config, async () =>
        {
            List<Native.SlideResult>? result = null;
            // If reading the slide range throws for any reason, the exception is swallowed, so the
            // call still succeeds and returns a null list.
            try
            {
                result = _addin.Application.ActiveWindow.Selection.SlideRange.OfType<Slide>().Select(e => Native.ToSlideResult(e)).ToList();
            }
            catch (Exception _)
            {
            }

            return await Task.FromResult<object>(new SlidesResult<List<Native.SlideResult>?>(result));
        });
    }

    public object GetShapes(INative.Message config)
    {
        return NativeHelper.Try(config, async () =>
        {
            var selection = _addin.Application.ActiveWindow.Selection;
            // Only shape and text selections produce a list. Any other selection type gives null.
            var shapeRange = selection.Type switch
            {
                PpSelectionType.ppSelectionShapes or PpSelectionType.ppSelectionText =>
                    selection.ShapeRange.OfType<Shape>().Select(e => Native.ToShapeResult(e)).ToList(),
                _ => null
            };
            // Children are read only when a top-level list exists, so a null first list always
            // pairs with null children.
            var children = shapeRange != null && selection.HasChildShapeRange ?
                selection.ChildShapeRange.OfType<Shape>().Select(e => Native.ToShapeResult(e)).ToList() :
                null;

            return await Task.FromResult<object>(new ShapesPairResult<List<Native.ShapeResult>?, List<Native.ShapeResult>?>(shapeRange, children));
        });
    }

    public object GetTexts(INative.Message config)
    {
        return NativeHelper.Try(config, async () =>
        {
            var selection = _addin.Application.ActiveWindow.Selection;
            // A text selection yields one entry for just the selected text range, not the whole
            // text of the containing shape.
            var shapeRange = selection.Type switch
            {
                PpSelectionType.ppSelectionShapes => selection.ShapeRange.OfType<Shape>().Select(e => Native.GetText(e)).ToList(),
                PpSelectionType.ppSelectionText => new List<Native.TextResult> { Native.GetText(selection.TextRange) },
                _ => null
            };
            var children = shapeRange != null && selection.HasChildShapeRange ? 
                selection.ChildShapeRange.OfType<Shape>().Select(e => Native.GetText(e)).ToList() : 
                null;

            return await Task.FromResult<object>(new TextsPairResult<List<Native.TextResult>?, List<Native.TextResult>?>(shapeRange, children));
        });
    }

    public object SetTexts(INative.Message config)
    {
        return NativeHelper.Try<SetTextConfig>(config, async config =>
        {
            // The undo entry is opened before any write, so the replacement is undone as its own
            // step.
            _addin.Application.StartNewUndoEntry();
            var selection = _addin.Application.ActiveWindow.Selection;
            // Selection types other than shapes or text fall through and write nothing.
            switch (selection.Type)
            {
                case PpSelectionType.ppSelectionShapes:
                    selection.ShapeRange.TextFrame.TextRange.Text = config.Text;
                    break;
                case PpSelectionType.ppSelectionText:
                    selection.TextRange.Text = config.Text;
                    break;
            }

            await Task.CompletedTask;
        });
    }

    public record SetTextConfig(string Text);
}
