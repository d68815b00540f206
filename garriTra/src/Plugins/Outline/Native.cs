/*
 * Reads the active PowerPoint presentation into an outline and writes an outline back to it. Each
 * slide is recorded with its position, slide ID, a kind taken from its layout name, its notes text
 * and the text of its placeholders. Applying an outline deletes unlisted slides, then moves or
 * creates slides in outline order, then rewrites notes and placeholder text. The static
 * LayoutNamesByKind table maps layout names to kinds when reading and picks layouts when creating
 * slides. Placeholders are matched by type plus their z-order position among placeholders of that
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace garriTra.Plugins.Outline;

using Microsoft.Office.Interop.PowerPoint;

using garriTra.Models.Plugin;

[Native(nameof(Outline))]
[System.Runtime.InteropServices.ComVisible(true)]
[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
public class Native : INative
{
  public Native(IAddin addin)
  {     
    m_Addin = addin;
  }

  private async Task<object> AsyncGetSlides()
  {            
    Microsoft.Office.Interop.PowerPoint.Presentation presentation = m_Addin.Application.ActivePresentation;

    OutlineConfig config = new(Slides: new());
    int index = 0;

    foreach (Microsoft.Office.Interop.PowerPoint.Slide slide in presentation.Slides.OfType<Microsoft.Office.Interop.PowerPoint.Slide>())
    {            
      // The kind is the first entry whose name list contains the slide's layout name; when no list
      // matches, FirstOrDefault yields default(OutlineKind), which is Title.
      OutlineKind kind = LayoutNamesByKind.Where(kindAndLayoutName => kindAndLayoutName.Value.Contains(slide.CustomLayout.Name)).Select(kindAndLayoutName => kindAndLayoutName.Key).FirstOrDefault();

      config.Slides.Add(new OutlineSlide(Index: index++,
                                         Id: slide.SlideID,
                                         Kind: kind,
                                         Note: slide.NotesPage.Shapes.Placeholders[2]?.TextFrame.TextRange.Text ?? "",
                                         Shapes: GetPlaceholderShapes(slide.Shapes)));
    }
    return config;
  }

  public object GetSlides(INative.Message config)
  {     
    return NativeHelper.Try(config, AsyncGetSlides);
  }

  private async Task AsyncApplySlides(OutlineConfig config)
  {
    // Id + 1 is null when Id is null, so only slides that carry an ID are kept; slides without one
    // are later created as new.
    List<int?> SlideIdsToKeep = config.Slides?.Where(slide => slide.Id + 1 is object).Select(slide => slide.Id).ToList() ?? [];

    Microsoft.Office.Interop.PowerPoint.Application application = m_Addin.Application;
    Microsoft.Office.Interop.PowerPoint.Presentation presentation = application.ActivePresentation;
    
    // The list is built before any deletion, so the loop below deletes from a fixed snapshot.
    List<Microsoft.Office.Interop.PowerPoint.Slide> SlidesToRemove = presentation.Slides.OfType<Microsoft.Office.Interop.PowerPoint.Slide>().Where(slide => !SlideIdsToKeep.Contains(slide.SlideID)).ToList();
    // Starts a new undo entry before the deletions, moves and text edits below.
    application.StartNewUndoEntry();

    for (int i = SlidesToRemove.Count - 1; i >= 0; i--)
    {
      SlidesToRemove[i].Delete();
    }

    // An empty or null slide list leaves SlideIdsToKeep empty, so every slide has already been
    // deleted when this returns.
    if (config.Slides is not { Count: > 0 })
    {
      return;
    }
    
    // This snapshot is taken after the deletions and is not refreshed as slides are moved or
    // added.
    List<Microsoft.Office.Interop.PowerPoint.Slide> PresentationSlides = presentation.Slides.OfType<Microsoft.Office.Interop.PowerPoint.Slide>().ToList();
    List<Microsoft.Office.Interop.PowerPoint.CustomLayout> TemplateLayouts = presentation.SlideMaster.CustomLayouts.OfType<Microsoft.Office.Interop.PowerPoint.CustomLayout>().ToList();

    string[] ObjectLayoutNames = LayoutNamesByKind[OutlineKind.Object];
    // New slides fall back to the Object layout, or to the master's first layout if the master has
    // no Object layout.
    Microsoft.Office.Interop.PowerPoint.CustomLayout DefaultCustomLayout = TemplateLayouts.FirstOrDefault(customLayout => ObjectLayoutNames.Contains(customLayout.Name)) ?? TemplateLayouts.FirstOrDefault();

    for (int i = 0, count = config.Slides.Count; i < count; i++)
    {
      OutlineSlide outlineSlide = config.Slides[i];

      string[] LayoutNamesOfKind = LayoutNamesByKind[outlineSlide.Kind];

      // When the master has no layout for the kind, the Object layout is used, and when it lacks that
      // too, its first layout.
      Microsoft.Office.Interop.PowerPoint.CustomLayout layout = TemplateLayouts.FirstOrDefault(customLayout => LayoutNamesOfKind.Contains(customLayout.Name)) ?? DefaultCustomLayout;
      Microsoft.Office.Interop.PowerPoint.Slide slide = PresentationSlides.FirstOrDefault(presentationSlide => presentationSlide.SlideID == outlineSlide.Id);

      // Outline indices are 0-based and PowerPoint positions are 1-based, so Index 0 becomes
      // position 1.
      int SlideIndexToInsert = outlineSlide.Index + 1;
      if (slide is { })
      {
        // The position is looked up in the snapshot, not the live order, so a slide is moved only
        // when its snapshot position differs from its outline Index.
        if (PresentationSlides.IndexOf(slide) is { } existingIndex && existingIndex != outlineSlide.Index)
        {
          slide.MoveTo(SlideIndexToInsert);
        }
      }
      else
      {
        // Only new slides get the layout for their kind; existing slides keep their own layout.
        slide = presentation.Slides.AddSlide(SlideIndexToInsert, layout);
      }
      slide.NotesPage.Shapes.Placeholders[2].TextFrame.TextRange.Text = outlineSlide.Note ?? "";
      ApplyPlaceholderShapes(slide.Shapes, outlineSlide.Shapes);
    }
    // The method never awaits, so the task finishes synchronously.
    await System.Threading.Tasks.Task.CompletedTask;
  }
  
  public object ApplySlides(INative.Message config)
  {
    return NativeHelper.Try<OutlineConfig>(config, AsyncApplySlides);
  }

  static Native()
  {
    // Each kind lists names both with and without an underscore-number prefix, so either form of a
    // layout name matches.
    LayoutNamesByKind = new()
    {
      { OutlineKind.Title, ["_1_Title Slide", "Title Slide"] },
      { OutlineKind.Contents, ["_2_Agenda", "Agenda", "_1_Section Header with Nine Dots", "Section Header with Nine Dots"] },
      { OutlineKind.Section, ["_3_Title & Content Sidebar", "Title & Content Sidebar"] },
      { OutlineKind.Object, ["_5_Title Only with Eight Tabs", "Title Only with Eight Tabs"] },
      { OutlineKind.End, ["_339_Last Slide", "Last Slide", "_Blank", "Blank"] }
    };
  }

  public record OutlineConfig(System.Collections.Generic.List<OutlineSlide> Slides);
  /// <summary>
  /// A null Id marks a slide that ApplySlides must create.
  /// </summary>
  public record OutlineSlide(int Index, int? Id, OutlineKind Kind, string Note, System.Collections.Generic.List<Native.PlaceholderShape> Shapes);
  public record PlaceholderShape(int Index, Microsoft.Office.Interop.PowerPoint.PpPlaceholderType Type, string Body);

  public enum OutlineKind
  {
    Title,
    Contents,
    Section,
    Object,
    End
  }

  static System.Collections.Generic.Dictionary<OutlineKind, string[]> LayoutNamesByKind;

  readonly IAddin m_Addin;

  /// <summary>
  /// Indices are assigned before the text filter, so they count empty placeholders too. Example:
  /// three body placeholders where the second is empty give entries with Index 0 and 2.
  /// </summary>
  static List<Native.PlaceholderShape> GetPlaceholderShapes(Microsoft.Office.Interop.PowerPoint.Shapes shapes)
  {
    List<Native.PlaceholderShape> list = new();
    foreach (IGrouping<Microsoft.Office.Interop.PowerPoint.PpPlaceholderType, Microsoft.Office.Interop.PowerPoint.Shape> item in shapes.Placeholders.OfType<Microsoft.Office.Interop.PowerPoint.Shape>().GroupBy((shape) => shape.PlaceholderFormat.Type)
      .ToList())
    {
      list.AddRange(item.OrderBy((shape) => shape.ZOrderPosition)
                        .Select((shape, index) => (shape, index))
                        .Where((pair) => pair.shape.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue && pair.shape.TextFrame.HasText == Microsoft.Office.Core.MsoTriState.msoTrue)
                        .Select((pair) => new PlaceholderShape(pair.index, pair.shape.PlaceholderFormat.Type, pair.shape.TextFrame?.TextRange?.Text)));
    }
    return list;
  }

  static void ApplyPlaceholderShapes(Microsoft.Office.Interop.PowerPoint.Shapes shapes, IReadOnlyCollection<Native.PlaceholderShape> destinationPlaceholderShapes)
  {
    List<Microsoft.Office.Interop.PowerPoint.Shape> source = shapes?.Placeholders.OfType<Microsoft.Office.Interop.PowerPoint.Shape>().ToList();
    // Nothing is written when the slide has no placeholders or the outline lists none.
    if (source is not { } || !source.Any() || destinationPlaceholderShapes is not { } || !destinationPlaceholderShapes.Any())
    {
      return;
    }
    List<IGrouping<Microsoft.Office.Interop.PowerPoint.PpPlaceholderType, Microsoft.Office.Interop.PowerPoint.Shape>> placeholderGroups = source.GroupBy((shape) => shape.PlaceholderFormat.Type).ToList();
    foreach (IGrouping<Microsoft.Office.Interop.PowerPoint.PpPlaceholderType, Native.PlaceholderShape> item in destinationPlaceholderShapes.GroupBy((shape) => shape.Type).ToList())
    {
      IGrouping<Microsoft.Office.Interop.PowerPoint.PpPlaceholderType, Microsoft.Office.Interop.PowerPoint.Shape> grouping = placeholderGroups.FirstOrDefault((group) => group.Key == item.Key);
      List<Microsoft.Office.Interop.PowerPoint.Shape> list = grouping?.OrderBy((shape) => shape.ZOrderPosition).ToList();
      if (list == null)
      {
        // Placeholder types the slide does not have are skipped.
        continue;
      }
      foreach (Native.PlaceholderShape placeholderShape in item.OrderBy((placeholderShape) => placeholderShape.Index))
      {
        int num = placeholderShape.Index;
        if (num < 0)
        {
          // A negative index counts from the end: -1 with three shapes gives 2.
          num = list.Count + num;
        }
        // Out-of-range indices yield null and are skipped.
        Microsoft.Office.Interop.PowerPoint.Shape shape2 = list.ElementAtOrDefault(num);
        if (shape2 != null && shape2.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue)
        {
          string text = placeholderShape.Body ?? string.Empty;
          if (!text.Contains('\n'))
          {
            // Single-line text replaces whatever the placeholder already holds.
            shape2.TextFrame.TextRange.Text = text;
            continue;
          }
          // Multi-line text is rebuilt paragraph by paragraph after clearing the shape.
          string[] array = text.Split('\n');
          shape2.TextFrame.TextRange.Text = string.Empty;
          Microsoft.Office.Interop.PowerPoint.TextRange textRange = shape2.TextFrame.TextRange;
          foreach (string line in array)
          {
            string trimmedLine = line.TrimStart('\t');
            // Leading tabs set the indent level: "Item" gets level 1, "\t\tItem" gets level 3.
            int indentLevel = line.Length - trimmedLine.Length + 1;
            // Each line is appended with a newline, and the returned range for that line gets its
            // indent level.
            textRange.InsertAfter(trimmedLine + Environment.NewLine).IndentLevel = indentLevel;
          }
        }
      }
    }
  }
}
