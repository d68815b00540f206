/*
 * Exposes PowerPoint shape operations on the active presentation as message handlers. Each public
 * method passes the incoming message to NativeHelper.Try along with a config record type. Inside
 * the lambda, it locates the slide or shape through NativeActivePresentationSlides.FindSlide or
 * FindShapeOnSlide, acts on the interop object, and either returns an anonymous result or
 * completes without one. Every handler that creates a shape locks its aspect ratio and reports it
 * through Native.ToShapeResult. Shape lookup matches by Id across top-level shapes and the items
 * of groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace garriTra;

/// <summary>
/// The primary-constructor parameter addin supplies addin.PowerPoint, the Application instance that
/// every handler searches and edits.
/// </summary>
public class NativeActivePresentationShapes(Models.Plugin.IAddin addin)
{
    /// <summary>
    /// Records that only need a slide derive from NativeActivePresentationSlides.GetSlideConfig.
    /// Records that also name a shape derive from GetShapeConfig, either directly or through
    /// SetShapeConfig.
    /// </summary>
    public record AddShapeConfig(Native.SlideConfig Slide, Microsoft.Office.Core.MsoAutoShapeType Type, float Left, float Top, float Width, float Height) : NativeActivePresentationSlides.GetSlideConfig(Slide);

    public record GetShapeConfig(Native.SlideConfig Slide, Native.ShapeConfig Shape);
    
    public record SetShapeConfig(Native.SlideConfig Slide, Native.ShapeConfig Shape) : GetShapeConfig(Slide, Shape);

    public record AddPictureConfig(Native.SlideConfig Slide, 
        string Path, float Left, float Top, float Width, float Height) : NativeActivePresentationSlides.GetSlideConfig(Slide);
    
    public record ReplacePictureConfig(Native.SlideConfig Slide, Native.ShapeConfig Shape, string Path) : SetShapeConfig(Slide, Shape);
    
    /// <summary>
    /// A null Height means AddTextBox creates the box and then lets it size itself to its text.
    /// </summary>
    public record AddTextBoxConfig(Native.SlideConfig Slide,
        Microsoft.Office.Core.MsoTextOrientation Orientation, float Left, float Top, float Width, float? Height) : NativeActivePresentationSlides.GetSlideConfig(Slide);
    
    public record SetAltTextConfig(Native.SlideConfig Slide, Native.ShapeConfig Shape, string AltText) : SetShapeConfig(Slide, Shape);
    
    public record GetTagsConfig(Native.SlideConfig Slide, Native.ShapeConfig Shape) : GetShapeConfig(Slide, Shape);
    
    public record SetTagsConfig(Native.SlideConfig Slide, Native.ShapeConfig Shape, Dictionary<string, string> Tags) : SetShapeConfig(Slide, Shape);
    
    public record GetTextConfig(Native.SlideConfig Slide, Native.ShapeConfig Shape) : GetShapeConfig(Slide, Shape);
    
    public record SetTextConfig(Native.SlideConfig Slide, Native.ShapeConfig Shape, string Text) : SetShapeConfig(Slide, Shape);

    public object AddShape(Models.Plugin.INative.Message config)
    {
        // The dynamic result type lets the handler return an anonymous object holding the created
        // shape.
        return Models.Plugin.NativeHelper.Try<AddShapeConfig, dynamic>(config, async a =>
        {
            var slide = NativeActivePresentationSlides.FindSlide(addin.PowerPoint, a.Slide);
            var shape = slide.Shapes.AddShape(a.Type, a.Left, a.Top, a.Width, a.Height);
            shape.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoTrue;

            return await Task.FromResult(new { shape = Native.ToShapeResult(shape) });
        });
    }
    public object DeleteShape(Models.Plugin.INative.Message config)
    {
        return Models.Plugin.NativeHelper.Try<GetShapeConfig>(config, async a =>
        {
            var shape = FindShapeOnSlide(addin.PowerPoint, a.Slide, a.Shape);
            // The undo entry is opened only after the shape is found, so a failed lookup leaves no
            // empty undo step.
            addin.PowerPoint.StartNewUndoEntry();

            shape.Delete();
            await Task.CompletedTask;
        });
    }

    public object AddPicture(Models.Plugin.INative.Message config)
    {
        return Models.Plugin.NativeHelper.Try<AddPictureConfig, dynamic>(config, async a =>
        {
            // msoFalse for LinkToFile with msoCTrue for SaveWithDocument embeds the image file in
            // the presentation instead of linking to it.
            var shape = NativeActivePresentationSlides.FindSlide(addin.PowerPoint, a.Slide)
                .Shapes.AddPicture(a.Path, Microsoft.Office.Core.MsoTriState.msoFalse,
                    Microsoft.Office.Core.MsoTriState.msoCTrue, a.Left, a.Top, a.Width, a.Height);

            shape.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoTrue;

            return await Task.FromResult(new { shape = Native.ToShapeResult(shape) });
        });
    }
    public object ReplacePicture(Models.Plugin.INative.Message config)
    {
        return Models.Plugin.NativeHelper.Try<ReplacePictureConfig, dynamic>(config, async a =>
        {
            var old = FindShapeOnSlide(addin.PowerPoint, a.Slide, a.Shape);
            // The replacement takes the old shape's Left, Top, Width and Height, so it occupies
            // the same box. It is added to the slide's shape collection even when the old shape
            // was found inside a group.
            var shape = NativeActivePresentationSlides.FindSlide(addin.PowerPoint, a.Slide)
                .Shapes.AddPicture(a.Path, Microsoft.Office.Core.MsoTriState.msoFalse,
                    Microsoft.Office.Core.MsoTriState.msoCTrue, old.Left, old.Top, old.Width, old.Height);
            shape.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoTrue;
            // The old shape is deleted only after the new picture exists, so a failing AddPicture
            // leaves the original in place.
            old.Delete();

            return await Task.FromResult(new { shape = Native.ToShapeResult(shape) });
        });
    }

    public object AddPictureEx(Models.Plugin.INative.Message config)
    {
        return Models.Plugin.NativeHelper.Try<AddPictureConfig, dynamic>(config, async a =>
        {
            // The picture is shown as the fill of a rounded rectangle instead of as a picture
            // shape, which lets ReplacePictureEx swap the image later without recreating the
            // shape.
            var shape = NativeActivePresentationSlides.FindSlide(addin.PowerPoint, a.Slide)
                .Shapes.AddShape(Microsoft.Office.Core.MsoAutoShapeType.msoShapeRoundedRectangle, a.Left, a.Top, a.Width,
                    a.Height);
            shape.Fill.UserPicture(a.Path);
            // The first adjustment of a rounded rectangle controls its corner rounding; setting it
            // to 0 gives square corners.
            shape.Adjustments[1] = 0f;
            shape.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoTrue;

            return await Task.FromResult(new { shape = Native.ToShapeResult(shape) });
        });
    }
    public object ReplacePictureEx(Models.Plugin.INative.Message config)
    {
        return Models.Plugin.NativeHelper.Try<ReplacePictureConfig, dynamic>(config, async a =>
        {
            var shape = FindShapeOnSlide(addin.PowerPoint, a.Slide, a.Shape);
            // Only the fill image changes, so position, size and other properties of the found
            // shape are kept.
            shape.Fill.UserPicture(a.Path);

            return await Task.FromResult(new { shape = Native.ToShapeResult(shape) });
        });
    }

    public object AddTextBox(Models.Plugin.INative.Message config)
    {
        return Models.Plugin.NativeHelper.Try<AddTextBoxConfig, dynamic>(config, async a =>
        {
            var slide = NativeActivePresentationSlides.FindSlide(addin.PowerPoint, a.Slide);
            // GetValueOrDefault turns a null Height into 0. For example, Height null creates a
            // 0-high box, and the branch below then switches on shape-to-fit-text autosizing so
            // the box grows with its content.
            var shape = slide.Shapes.AddTextbox(a.Orientation, a.Left, a.Top, a.Width, a.Height.GetValueOrDefault());
            if (a.Height == null)
            {
                shape.TextFrame.AutoSize = Microsoft.Office.Interop.PowerPoint.PpAutoSize.ppAutoSizeShapeToFitText;
            }

            shape.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoTrue;

            return await Task.FromResult(new { shape = Native.ToShapeResult(shape) });
        });
    }
    public object GetAltText(Models.Plugin.INative.Message config)
    {
        // The cast makes the lambda a value-returning Func, so this single-type-argument Try call
        // takes the result-returning form rather than the Task-only form used by SetAltText.
        return Models.Plugin.NativeHelper.Try<GetShapeConfig>(config, (Func<GetShapeConfig, Task<object>>)(async a =>
        {
            var shape = FindShapeOnSlide(addin.PowerPoint, a.Slide, a.Shape);
            
            return await Task.FromResult(new { altText = shape.AlternativeText });
        }));
    }
    public object SetAltText(Models.Plugin.INative.Message config)
    {
        return Models.Plugin.NativeHelper.Try<SetAltTextConfig>(config, async a =>
        {
            // Unlike DeleteShape, the undo entry here is opened before the lookup.
            addin.PowerPoint.StartNewUndoEntry();
            var shape = FindShapeOnSlide(addin.PowerPoint, a.Slide, a.Shape);
            shape.AlternativeText = a.AltText;
            await Task.CompletedTask;
        });
    }
    public object GetTags(Models.Plugin.INative.Message config)
    {
        return Models.Plugin.NativeHelper.Try<GetTagsConfig>(config, (Func<GetTagsConfig, Task<object>>)(async a =>
        {
            var shape = FindShapeOnSlide(addin.PowerPoint, a.Slide, a.Shape);

            var tags = new Dictionary<string, string>();

            // PowerPoint tag collections are 1-based, so the loop runs from 1 through Count
            // inclusive; Dictionary.Add would throw if a name repeated.
            for (var i = 1; i <= shape.Tags.Count; i++)
            {
                tags.Add(shape.Tags.Name(i), shape.Tags.Value(i));
            }

            return await Task.FromResult(new { tags });
        }));
    }
    public object SetTags(Models.Plugin.INative.Message config)
    {
        return Models.Plugin.NativeHelper.Try<SetTagsConfig>(config, async a =>
        {
            var shape = FindShapeOnSlide(addin.PowerPoint, a.Slide, a.Shape);

            // Tags are only added. Existing tags whose names are absent from the dictionary are
            // kept, and an empty dictionary changes nothing.
            foreach (var tag in a.Tags)
            {
                shape.Tags.Add(tag.Key, tag.Value);
            }
            await Task.CompletedTask;
        });
    }
    public object GetText(Models.Plugin.INative.Message config)
    {
        return Models.Plugin.NativeHelper.Try<GetTextConfig>(config, (Func<GetTextConfig, Task<object>>)(async a =>
        {
            var shape = FindShapeOnSlide(addin.PowerPoint, a.Slide, a.Shape);
            
            return await Task.FromResult(new { text = Native.GetText(shape) });
        }));
    }
    public object SetText(Models.Plugin.INative.Message config)
    {
        return Models.Plugin.NativeHelper.Try<SetTextConfig>(config, async a =>
        {
            var shape = FindShapeOnSlide(addin.PowerPoint, a.Slide, a.Shape);
            // Assigning TextRange.Text replaces the whole text of the shape's text frame.
            shape.TextFrame.TextRange.Text = a.Text;
            await Task.CompletedTask;
        });
    }
    
    /// <summary>
    /// Resolves a shape by Id on the slide that FindSlide returns. ReplacePicture and
    /// ReplacePictureEx, along with the alt-text, tag, text and delete handlers, all rely on it.
    /// </summary>
    internal static Microsoft.Office.Interop.PowerPoint.Shape FindShapeOnSlide(Application app, Native.SlideConfig slide, Native.ShapeConfig shape) {
        var s = NativeActivePresentationSlides.FindSlide(app, slide);
        var id = shape;
        // Each top-level shape is emitted first, followed by its GroupItems when it is a group, so
        // group members are candidates too. The first match in that order wins.
        var s1 = s.Shapes.OfType<Microsoft.Office.Interop.PowerPoint.Shape>()
            .SelectMany(s =>
            {
                var list = new List<Microsoft.Office.Interop.PowerPoint.Shape> { s };
                if(s.Type == Microsoft.Office.Core.MsoShapeType.msoGroup) list.AddRange(s.GroupItems.OfType<Microsoft.Office.Interop.PowerPoint.Shape>());
                return list;
            })
            .FirstOrDefault(s => s.Id == id.Id);
            
        // A missing Id is reported as a NullReferenceException carrying "No Item Found" rather
        // than as a null return, so callers never receive null.
        if (s1 == null) throw new NullReferenceException("No Item Found");
        return s1;
    }
}
