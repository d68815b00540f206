/*
 * Exposes the PowerPoint add-in host to COM clients as one "Application" object and turns slides,
 * shapes and text ranges into plain result records. The constructor fills each sub-object property
 * once from the MvvmCross container, and those instances are then shared for the object's
 * lifetime. GetName and GetVersion hand their async counterparts to the caller's message object,
 * and those counterparts read the host's name and major version from the add-in module. The shape
 * and text converters walk group shapes recursively, so the records mirror the nesting of groups
 * on the slide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using garriTra.Models;
using garriTra.Models.Plugin;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;

namespace garriTra;

[ClassInterface(ClassInterfaceType.AutoDual)]
[ComVisible(true)]
[Models.Plugin.Native("Application")]
public class Native : INative
{
    readonly IAddin addin;

    public Native(
        IAddin addin
    )
    {
        this.addin = addin;
        // IoCConstruct resolves each sub-object's constructor dependencies from the container, so
        // the container must be set up before Native is created.
        this.Presentations = Mvx.IoCProvider.IoCConstruct<NativePresentations>();
        this.ActiveWindow = Mvx.IoCProvider.IoCConstruct<NativeActiveWindow>();
        this.ActivePresentation = Mvx.IoCProvider.IoCConstruct<NativeActivePresentation>();
        this.CommandBars = Mvx.IoCProvider.IoCConstruct<NativeCommandBars>();
        this.Ribbon = Mvx.IoCProvider.IoCConstruct<NativeRibbon>();
        this.PInvoke = Mvx.IoCProvider.IoCConstruct<NativePInvoke>();
    }
    
    public NativePresentations Presentations { get; }

    public NativeActiveWindow ActiveWindow { get; }
    public NativeActivePresentation ActivePresentation { get; }
    
    public NativeCommandBars CommandBars { get; }

    public NativeRibbon Ribbon { get; }

    public NativePInvoke PInvoke { get; }

    /// <summary>
    /// This passes the async method itself, not its result, to config.Try, which decides how to run
    /// it.
    /// </summary>
    public object GetName(INative.Message config) =>
        config.Try(this.GetNameAsync);

    public async Task<object> GetNameAsync() =>
        await Task.FromResult(new { Name = this.addin.Module.HostName });

    public object GetVersion(INative.Message config) =>
        config.Try(this.GetVersionAsync);

    /// <summary>
    /// The result object has one property, Version, which holds the host's major version cast to
    /// int.
    /// </summary>
    public async Task<object> GetVersionAsync() =>
        await Task.FromResult(new { Version = (int)this.addin.Module.HostMajorVersion });

    public record SlideConfig(int? Id, int? Index);

    public record SlideResult(
        int Id,
        int Index,
        string Name,
        bool Hidden
    );

    /// <summary>
    /// Hidden is an MsoTriState: only msoTrue maps to true; msoFalse and any other state give
    /// false.
    /// </summary>
    internal static SlideResult ToSlideResult(Slide slide) =>
        new(
            Id: slide.SlideID,
            Index: slide.SlideIndex,
            Name: slide.Name,
            Hidden: slide.SlideShowTransition.Hidden == MsoTriState.msoTrue
        );

    public record ShapeConfig(int Id);
    
    public record ShapeResult(
        int Id,
        string Name,
        MsoShapeType Type,
        MsoAutoShapeType AutoShapeType,
        ShapeResult[] GroupItems = null
    );

    internal static ShapeResult ToShapeResult(Shape shape)
    {
        // Non-group shapes get GroupItems set to null, so null means "not a group" rather than
        // "empty group".
        if (shape.Type != MsoShapeType.msoGroup)
            return new ShapeResult(
                Id: shape.Id,
                Name: shape.Name,
                Type: shape.Type,
                AutoShapeType: shape.AutoShapeType,
                GroupItems: null
            );

        // The COM GroupItems collection is enumerated through IEnumerable and Cast<Shape>, and
        // each member goes back through ToShapeResult, so a group inside a group yields a nested
        // array.
        return new ShapeResult(
            Id: shape.Id,
            Name: shape.Name,
            Type: shape.Type,
            AutoShapeType: shape.AutoShapeType,
            GroupItems: ((IEnumerable)shape.GroupItems).Cast<Shape>().Select(ToShapeResult).ToArray()
        );
    }

    public record TextResult(
        int Id,
        string Text,
        TextResult[] GroupItems
    );

    internal static TextResult GetText(Shape shape)
    {
        if (shape.Type != MsoShapeType.msoGroup)
            return new TextResult(
                Id: shape.Id,
                Text: GetShapeTextSafe(shape),
                GroupItems: null
            );

        return new TextResult(
            Id: shape.Id,
            Text: GetShapeTextSafe(shape),
            GroupItems: ((IEnumerable)shape.GroupItems).Cast<Shape>().Select(GetText).ToArray()
        );
    }

    /// <summary>
    /// The Id is that of the Shape that owns the range, found via ParentOf.
    /// </summary>
    internal static TextResult GetText(TextRange textRange) =>
        new(
            Id: Helpers.ComHelper.InvokeHelper.ParentOf<Shape>(textRange).Id,
            Text: textRange.Text,
            GroupItems: null
        );

    internal static string GetShapeTextSafe(Shape shape)
    {
        // Any exception while reading the text, such as for a shape that cannot hold text, is
        // turned into null so that one shape does not abort a whole conversion.
        try
        {
            return shape.TextFrame.TextRange.Text;
        }
        catch (Exception)
        {
            return null;
        }
    }
}
