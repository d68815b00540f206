/*
 * Measures the byte sizes of Open XML parts in a presentation and arranges them as a tree of nodes
 * for display. The generic base keeps each node's parent, kind, id and name. It also sets its own
 * size from its children whenever a new children collection is assigned. Subclasses build those
 * children from a typed part. The slide layout node sorts the layout's related parts into
 * categories, each a detail node holding summed stream lengths. It can also select the matching
 * layout in a PowerPoint window.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Data;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.Office.Interop.PowerPoint;
using MoreLinq;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.FileAnalytics.Models;

public abstract class OpenXmlPartSize<TPart>
    (IOpenXmlPartSize parent, OpenXmlPartKind kind, int id = 0, string name = "")
    : MvxNotifyPropertyChanged, IOpenXmlPartSize
{
    private double size;

    private ObservableCollection<IOpenXmlPartSize> children;

    private bool isExpanded;

    public IOpenXmlPartSize Parent { get; } = parent;

    public OpenXmlPartKind Kind { get; } = kind;

    public int Id { get; } = id;

    public string Name { get; } = name;

    public double Size
    {
        get => size;
        protected set => SetProperty(ref size, value);
    }

    public ObservableCollection<IOpenXmlPartSize> Children
    {
        get => children;
        // Size is the sum of the children's sizes, taken only when a different collection is
        // assigned. For example, children of 100, 250 and 0 give 350. Adding to or removing from
        // the existing collection later does not update Size.
        set
        {
            if (SetProperty(ref children, value))
            {
                Size = value.Sum(t => t.Size);
            }
        }
    }

    public bool IsExpanded
    {
        get => isExpanded;
        set => SetProperty(ref isExpanded, value);
    }

    /// <summary>
    /// Sorting sets CustomSort on the WPF default view, so the view's order changes but the
    /// collection itself does not. The cast assumes that view is a ListCollectionView, and Children
    /// must already be set.
    /// </summary>
    public void Sort(IComparer comparison)
    {
        ((ListCollectionView)CollectionViewSource.GetDefaultView(Children)).CustomSort = comparison;
    }

    public abstract void GoToPosition(DocumentWindow window);

    protected abstract IEnumerable<IOpenXmlPartSize> GetChildren(TPart part);

    protected long GetPartsSize(IEnumerable<OpenXmlPart> parts)
    {
        return parts.Sum(part => part.GetStream().Length);
    }

    /// <summary>
    /// Each data part's stream is opened only to read its length and is disposed right after.
    /// </summary>
    protected long GetPartsSize(params IEnumerable<DataPart>[] dataParts)
    {
        return dataParts.SelectMany(parts => parts).Sum(part =>
        {
            using var stream = part.GetStream(FileMode.Open);
            return stream.Length;
        });
    }

    protected long GetPartsSize(params IEnumerable<OpenXmlPart>[] partss)
    {
        return partss.SelectMany(parts => parts).Sum(part => part.GetStream().Length);
    }

    /// <summary>
    /// A null entry counts as 0, so optional parts such as a missing theme override can be passed
    /// directly.
    /// </summary>
    protected long GetPartsSize(params OpenXmlPart[] others)
    {
        return others.Sum(part => part?.GetStream().Length ?? 0);
    }
}

public sealed class OpenXmlSlideLayoutPartSize : OpenXmlPartSize<SlideLayoutPart>
{
    public OpenXmlSlideLayoutPartSize(IOpenXmlPartSize parent, 
        SlideLayoutPart part, int id, string name)
        : base(parent, OpenXmlPartKind.SlideLayout, id, name)
    {
        // Enumerating the child iterator here computes every category size once, at construction.
        // Assigning the result through Children also sets this node's Size.
        Children = new ObservableCollection<IOpenXmlPartSize>(GetChildren(part));
    }

    protected override IEnumerable<IOpenXmlPartSize> GetChildren(SlideLayoutPart slideLayoutPart)
    {
        // The Base category counts the layout part itself, its theme override and its slide parts.
        yield return new OpenXmlDetailPartSize(this, OpenXmlPartKind.Base, 
            GetPartsSize(slideLayoutPart, slideLayoutPart?.ThemeOverridePart)
            + GetPartsSize(slideLayoutPart?.SlideParts));

        yield return new OpenXmlDetailPartSize(this, OpenXmlPartKind.Chart, 
            GetPartsSize(slideLayoutPart.ChartParts));

        yield return new OpenXmlDetailPartSize(this, OpenXmlPartKind.Diagram, 
            GetPartsSize(slideLayoutPart.DiagramColorsParts, slideLayoutPart.DiagramDataParts, 
                slideLayoutPart.DiagramLayoutDefinitionParts, slideLayoutPart.DiagramPersistLayoutParts, slideLayoutPart.DiagramStyleParts));

        yield return new OpenXmlDetailPartSize(this, OpenXmlPartKind.Embed,
            GetPartsSize(slideLayoutPart.VmlDrawingParts, slideLayoutPart.VmlDrawingParts,
                slideLayoutPart.EmbeddedControlPersistenceParts, 
                slideLayoutPart.EmbeddedObjectParts,
                slideLayoutPart.EmbeddedPackageParts));

        yield return new OpenXmlDetailPartSize(this, OpenXmlPartKind.Image,
            GetPartsSize(slideLayoutPart.ImageParts));

        // Relationships are de-duplicated by Uri, so a media part referenced more than once is
        // counted once.
        yield return new OpenXmlDetailPartSize(this, OpenXmlPartKind.Media, GetPartsSize(
            slideLayoutPart.DataPartReferenceRelationships.DistinctBy(p => p.Uri)
                .Select(t => t.DataPart)));

        yield return new OpenXmlDetailPartSize(this, OpenXmlPartKind.Other,
            GetPartsSize(slideLayoutPart.CustomXmlParts, 
                slideLayoutPart.UserDefinedTagsParts));
    }

    public override void GoToPosition(DocumentWindow window)
    {
        // The parent node's name is matched to a design name, then this node's name to a custom
        // layout in that design's master. If either is not found, nothing is selected.
        var design = window.Presentation.Designs.OfType<Design>().FirstOrDefault(a =>
            a.Name == Parent?.Name);
        var layout = design?.SlideMaster.CustomLayouts.OfType<CustomLayout>()
            .FirstOrDefault(a => a.Name == Name);
        if (layout is null) return;

        layout.Select();
    }
}
