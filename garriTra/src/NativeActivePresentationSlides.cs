/*
 * Handles slide requests that arrive as a Message. Each public method passes the message to
 * NativeHelper.Try with a config record type and an async body that acts on the active PowerPoint
 * presentation. Slides are found through FindSlide by index or id, and each edit first opens a new
 * undo entry so the change gets its own undo step. Shape operations are reached through the Shapes
 * property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Helpers.SlideHelper;
using garriTra.Models.Plugin;
using static garriTra.Models.Plugin.INative;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using static garriTra.Native;

namespace garriTra;

public class NativeActivePresentationSlides(IAddin addin)
{
    private readonly IAddin _addin = addin;
    /// <summary>
    /// Built through the MvvmCross IoC provider, so its constructor dependencies come from the
    /// container rather than from this class.
    /// </summary>
    private readonly NativeActivePresentationShapes shapes = Mvx.IoCProvider.IoCConstruct<NativeActivePresentationShapes>();

    public NativeActivePresentationShapes Shapes => shapes;

    public record AddSlideConfig(int Index, PpSlideLayout Layout);
    public object AddSlide(Message config) => NativeHelper.Try<AddSlideConfig, object>(config, async a =>
    {
        var presentation = _addin.App.ActivePresentation ?? throw new NullReferenceException();
        _addin.App.StartNewUndoEntry();
        // Slides.Add inserts at the 1-based Index with the given layout; the new slide is turned
        // into a SlideResult for the reply.
        var shape = presentation.Slides.Add(a.Index, a.Layout);

        return await Task.FromResult(new Result<SlideResult>(ToSlideResult(shape)));
    });

    public record GetSlideConfig(Native.SlideConfig Slide);
    public object DeleteSlide(Message config) => NativeHelper.Try<GetSlideConfig>(config, async a =>
    {
        var shape = FindSlide(_addin.App, a.Slide);

        _addin.App.StartNewUndoEntry();
        shape.Delete();

        await Task.CompletedTask;
    });

    public object GetNotes(Message config) => NativeHelper.Try<GetSlideConfig>(config, new Func<GetSlideConfig, Task<object>>(async a =>
    {
        var notes = await Task.FromResult(new Result<string>(FindSlide(_addin.App, a.Slide)
            .GetNotes()));

        return notes;
    }));

    public record SetSlideConfig(Native.SlideConfig Slide) : GetSlideConfig(Slide);
    public record SetNotesConfig(Native.SlideConfig Slide, string Notes) : SetSlideConfig(Slide);

    public object SetNotes(Message config) => NativeHelper.Try<SetNotesConfig>(config, async a =>
    {
        var slide = FindSlide(_addin.App, a.Slide);
        _addin.App.StartNewUndoEntry();
        slide.SetNotes(a.Notes);

        await Task.CompletedTask;
    });

    public object GetShapes(Message config) => NativeHelper.Try<GetSlideConfig, object>(config, async a =>
    {
        var shapes = await Task.FromResult(new Result<IEnumerable<ShapeResult>>(FindSlide(_addin.App, a.Slide)
            .Shapes
            .OfType<Shape>()
            .Select(Native.ToShapeResult)));

        return shapes;
    });

    internal static Slide FindSlide(Application app, Native.SlideConfig config)
    {
        var presentation = app.ActivePresentation ?? throw new NullReferenceException();
        Slide? s = null;

        if (config.Index is not null) s = presentation.Slides.OfType<Slide>().FirstOrDefault(s => s.SlideIndex == config.Index);
        // When both keys are set, this lookup runs second and replaces the index match, so Id wins
        // even if it finds nothing.
        if (config.Id is not null) s = presentation.Slides.OfType<Slide>().FirstOrDefault(s => s.SlideID == config.Id);

        // If neither key is set or nothing matches, a NullReferenceException is thrown.
        return s ?? throw new NullReferenceException();
    }
}
