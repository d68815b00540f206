// Stand-in for PowerPoint's interop assembly: in-memory shape ranges (several shapes handled as one:
// bounds, moving, aligning, distributing, grouping, selecting).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint.InMemory
{
    public class ShapeRangeImpl : ShapeRange
    {
        internal readonly List<ShapeImpl> Shapes;

        internal ShapeRangeImpl(IEnumerable<ShapeImpl> shapes)
        {
            Shapes = shapes.ToList();
        }

        internal static (float Left, float Top, float Width, float Height) Bounds(IEnumerable<ShapeImpl> shapes)
        {
            var list = shapes.ToList();
            if (list.Count == 0)
            {
                return (0, 0, 0, 0);
            }
            var left = list.Min(s => s.Left);
            var top = list.Min(s => s.Top);
            var right = list.Max(s => s.Left + s.Width);
            var bottom = list.Max(s => s.Top + s.Height);
            return (left, top, right - left, bottom - top);
        }

        /// <summary>Selects shapes in the window showing their slide (shapes on a master or layout need no check).</summary>
        internal static void SelectShapes(List<ShapeImpl> shapes, MsoTriState replace, string member)
        {
            if (shapes.Count == 0)
            {
                return;
            }
            var pres = shapes[0].Owner.Pres;
            var window = pres.App.WindowOf(pres) ?? throw Errors.Invalid(member, "To select a shape, its view must be active.");
            var slide = shapes[0].Slide;
            if (slide != null && (window.CurrentSlide != slide || shapes.Any(s => s.Slide != slide)))
            {
                throw Errors.Invalid(member, "To select a shape, its view must be active.");
            }
            window.Sel.SelectShapes(shapes, replace != MsoTriState.msoFalse);
        }

        private ShapeImpl One(string member)
        {
            if (Shapes.Count != 1)
            {
                throw Errors.Invalid("ShapeRange." + member, "This member can only be accessed for a single shape.");
            }
            return Shapes[0];
        }

        private ShapeImpl First(string member) =>
            Shapes.Count > 0 ? Shapes[0] : throw Errors.Invalid("ShapeRange." + member, "The range is empty.");

        private static MsoTriState Same(IEnumerable<MsoTriState> values)
        {
            var distinct = values.Distinct().ToList();
            return distinct.Count == 1 ? distinct[0] : MsoTriState.msoTriStateMixed;
        }

        public int Count => Shapes.Count;

        public Application Application => First("Application").Application;

        public object Parent => First("Parent").Parent;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Shape this[object Index] => Item(Index);

        public Shape Item(object Index) => Microsoft.Office.Interop.PowerPoint.InMemory.Index.One(Shapes, Index, s => s.Name, "ShapeRange.Item");

        public string Name
        {
            get => One("Name").Name;
            set => One("Name").Name = value;
        }

        public int Id => One("Id").Id;

        /// <summary>Position and size of several shapes are those of their bounds; setting them moves or scales the shapes together.</summary>
        public float Left
        {
            get => Bounds(Shapes).Left;
            set
            {
                var dx = value - Left;
                Shapes.ForEach(s => s.Move(dx, 0));
            }
        }

        public float Top
        {
            get => Bounds(Shapes).Top;
            set
            {
                var dy = value - Top;
                Shapes.ForEach(s => s.Move(0, dy));
            }
        }

        public float Width
        {
            get => Bounds(Shapes).Width;
            set => Scale(value, Height);
        }

        public float Height
        {
            get => Bounds(Shapes).Height;
            set => Scale(Width, value);
        }

        private void Scale(float width, float height)
        {
            if (Shapes.Count == 1)
            {
                Shapes[0].Resize(width, height);
                return;
            }
            var (left, top, oldWidth, oldHeight) = Bounds(Shapes);
            var sx = oldWidth > 0 ? width / oldWidth : 1;
            var sy = oldHeight > 0 ? height / oldHeight : 1;
            foreach (var shape in Shapes)
            {
                shape.Move(left + (shape.Left - left) * sx - shape.Left, top + (shape.Top - top) * sy - shape.Top);
                shape.Resize(shape.Width * sx, shape.Height * sy);
            }
        }

        public float Rotation
        {
            get => First("Rotation").Rotation;
            set => Shapes.ForEach(s => s.Rotation = value);
        }

        public int ZOrderPosition => One("ZOrderPosition").ZOrderPosition;

        public MsoShapeType Type
        {
            get
            {
                var types = Shapes.Select(s => s.Type).Distinct().ToList();
                return types.Count == 1 ? types[0] : MsoShapeType.msoShapeTypeMixed;
            }
        }

        public MsoAutoShapeType AutoShapeType
        {
            get
            {
                var types = Shapes.Select(s => s.AutoShapeType).Distinct().ToList();
                return types.Count == 1 ? types[0] : MsoAutoShapeType.msoShapeMixed;
            }
            set => Shapes.ForEach(s => s.AutoShapeType = value);
        }

        public MsoTriState Visible
        {
            get => Same(Shapes.Select(s => s.Visible));
            set => Shapes.ForEach(s => s.Visible = value);
        }

        public MsoTriState LockAspectRatio
        {
            get => Same(Shapes.Select(s => s.LockAspectRatio));
            set => Shapes.ForEach(s => s.LockAspectRatio = value);
        }

        public MsoTriState HorizontalFlip => Same(Shapes.Select(s => s.HorizontalFlip));

        public MsoTriState VerticalFlip => Same(Shapes.Select(s => s.VerticalFlip));

        public MsoTriState HasTextFrame => Same(Shapes.Select(s => s.HasTextFrame));

        public TextFrame TextFrame => One("TextFrame").TextFrame;

        public TextFrame2 TextFrame2 => One("TextFrame2").TextFrame2;

        /// <summary>Fill and line of several shapes: read from the first, written to all.</summary>
        public FillFormat Fill => Shapes.Count == 1 ? (FillFormat)Shapes[0].FillImpl : new FillFormatGroup(Shapes.Select(s => s.FillImpl).ToList());

        public LineFormat Line => Shapes.Count == 1 ? (LineFormat)Shapes[0].LineImpl : new LineFormatGroup(Shapes.Select(s => s.LineImpl).ToList());

        public Tags Tags => One("Tags").Tags;

        public GroupShapes GroupItems => One("GroupItems").GroupItems;

        public Shape ParentGroup => One("ParentGroup").ParentGroup;

        public MsoTriState Child => Same(Shapes.Select(s => s.Child));

        public string AlternativeText
        {
            get => One("AlternativeText").AlternativeText;
            set => Shapes.ForEach(s => s.AlternativeText = value);
        }

        public string Title
        {
            get => One("Title").Title;
            set => Shapes.ForEach(s => s.Title = value);
        }

        public PictureFormat PictureFormat => One("PictureFormat").PictureFormat;

        public ShadowFormat Shadow => One("Shadow").Shadow;

        public TextEffectFormat TextEffect => One("TextEffect").TextEffect;

        public ShapeNodes Nodes => One("Nodes").Nodes;

        public AnimationSettings AnimationSettings => One("AnimationSettings").AnimationSettings;

        public MsoShapeStyleIndex ShapeStyle
        {
            get => One("ShapeStyle").ShapeStyle;
            set => Shapes.ForEach(s => s.ShapeStyle = value);
        }

        public Adjustments Adjustments => One("Adjustments").Adjustments;

        public ThreeDFormat ThreeD => One("ThreeD").ThreeD;

        public GlowFormat Glow => One("Glow").Glow;

        public SoftEdgeFormat SoftEdge => One("SoftEdge").SoftEdge;

        public ReflectionFormat Reflection => One("Reflection").Reflection;

        public MsoTriState Connector => Same(Shapes.Select(s => s.Connector));

        public ConnectorFormat ConnectorFormat => One("ConnectorFormat").ConnectorFormat;

        public MsoTriState HasChart => Same(Shapes.Select(s => s.HasChart));

        public Chart Chart => One("Chart").Chart;

        public MsoTriState HasTable => Same(Shapes.Select(s => s.HasTable));

        public Table Table => One("Table").Table;

        public MsoTriState HasSmartArt => Same(Shapes.Select(s => s.HasSmartArt));

        public SmartArt SmartArt => One("SmartArt").SmartArt;

        public void Delete() => Shapes.ToList().ForEach(s => s.Delete());

        public ShapeRange Duplicate() => new ShapeRangeImpl(Shapes.Select(s => s.Owner.Add(s.CloneAsNew(s.Owner))).ToList());

        public void Select(MsoTriState Replace = MsoTriState.msoTrue) => SelectShapes(Shapes, Replace, "ShapeRange.Select");

        /// <summary>Groups the shapes (two or more, in one collection) into a group placed where the topmost of them was.</summary>
        public Shape Group()
        {
            if (Shapes.Count < 2)
            {
                throw Errors.Invalid("ShapeRange.Group", "This member can only be accessed for a range of two or more shapes.");
            }
            var owner = Shapes[0].Owner;
            if (Shapes.Any(s => s.Owner != owner))
            {
                throw Errors.Invalid("ShapeRange.Group", "The shapes must be in one collection.");
            }
            var ordered = Shapes.OrderBy(s => owner.List.IndexOf(s)).ToList();
            var at = owner.List.IndexOf(ordered.Last()) - (ordered.Count - 1);
            var (left, top, width, height) = Bounds(ordered);
            var group = owner.New("Group", MsoShapeType.msoGroup, MsoAutoShapeType.msoShapeMixed, left, top, width, height);
            group.Children = new ShapesImpl(owner.Pres, group);
            group.FillImpl.Visible = MsoTriState.msoFalse;
            group.LineImpl.Visible = MsoTriState.msoFalse;
            foreach (var shape in ordered)
            {
                owner.List.Remove(shape);
                shape.Owner = group.Children;
                shape.ParentGroupImpl = group;
                group.Children.List.Add(shape);
            }
            owner.List.Insert(Math.Max(0, at), group);
            return group;
        }

        public ShapeRange Ungroup() => new ShapeRangeImpl(Shapes.SelectMany(s => ((ShapeRangeImpl)s.Ungroup()).Shapes).ToList());

        public void ZOrder(MsoZOrderCmd ZOrderCmd)
        {
            var ordered = Shapes.OrderBy(s => s.Owner.List.IndexOf(s)).ToList();
            if (ZOrderCmd == MsoZOrderCmd.msoBringToFront || ZOrderCmd == MsoZOrderCmd.msoBringForward)
            {
                ordered.Reverse();
            }
            ordered.ForEach(s => s.ZOrder(ZOrderCmd));
        }

        public void Flip(MsoFlipCmd FlipCmd) => Shapes.ForEach(s => s.Flip(FlipCmd));

        public void Copy() => First("Copy").App.Clipboard.SetShapes(Shapes);

        public void Cut()
        {
            Copy();
            Delete();
        }

        /// <summary>Aligns the shapes to their bounds, or to the slide when RelativeTo is msoTrue.</summary>
        public void Align(MsoAlignCmd AlignCmd, MsoTriState RelativeTo)
        {
            var pres = First("Align").Owner.Pres;
            var box = RelativeTo == MsoTriState.msoTrue ? (0f, 0f, pres.SlideWidth, pres.SlideHeight) : Bounds(Shapes);
            foreach (var shape in Shapes)
            {
                switch (AlignCmd)
                {
                    case MsoAlignCmd.msoAlignLefts:
                        shape.Left = box.Item1;
                        break;
                    case MsoAlignCmd.msoAlignCenters:
                        shape.Left = box.Item1 + (box.Item3 - shape.Width) / 2;
                        break;
                    case MsoAlignCmd.msoAlignRights:
                        shape.Left = box.Item1 + box.Item3 - shape.Width;
                        break;
                    case MsoAlignCmd.msoAlignTops:
                        shape.Top = box.Item2;
                        break;
                    case MsoAlignCmd.msoAlignMiddles:
                        shape.Top = box.Item2 + (box.Item4 - shape.Height) / 2;
                        break;
                    case MsoAlignCmd.msoAlignBottoms:
                        shape.Top = box.Item2 + box.Item4 - shape.Height;
                        break;
                }
            }
        }

        /// <summary>Spaces the shapes evenly between the outer ones, or across the slide when RelativeTo is msoTrue.</summary>
        public void Distribute(MsoDistributeCmd DistributeCmd, MsoTriState RelativeTo)
        {
            var pres = First("Distribute").Owner.Pres;
            var horizontal = DistributeCmd == MsoDistributeCmd.msoDistributeHorizontally;
            var ordered = Shapes.OrderBy(s => horizontal ? s.Left : s.Top).ToList();
            if (ordered.Count < 2 && RelativeTo != MsoTriState.msoTrue)
            {
                return;
            }
            var box = RelativeTo == MsoTriState.msoTrue ? (0f, 0f, pres.SlideWidth, pres.SlideHeight) : Bounds(Shapes);
            var start = horizontal ? box.Item1 : box.Item2;
            var span = horizontal ? box.Item3 : box.Item4;
            var total = ordered.Sum(s => horizontal ? s.Width : s.Height);
            var gap = ordered.Count > 1 ? (span - total) / (ordered.Count - 1) : (span - total) / 2;
            var position = ordered.Count > 1 ? start : start + gap;
            foreach (var shape in ordered)
            {
                if (horizontal)
                {
                    shape.Left = position;
                    position += shape.Width + gap;
                }
                else
                {
                    shape.Top = position;
                    position += shape.Height + gap;
                }
            }
        }

        /// <summary>Merges the outlines of two or more shapes of one collection; the primary shape is the first unless given.</summary>
        public void MergeShapes(MsoMergeCmd MergeCmd, Shape PrimaryShape = null)
        {
            if (Shapes.Count < 2 || Shapes.Any(s => s.Owner != Shapes[0].Owner || s.IsGroup))
            {
                throw Errors.Invalid("ShapeRange.MergeShapes", "This member can only be accessed for a range of two or more shapes that are not groups.");
            }
            Outline.Merge(Shapes, MergeCmd, PrimaryShape as ShapeImpl ?? Shapes[0]);
        }

        public void IncrementLeft(float Increment) => Shapes.ForEach(s => s.IncrementLeft(Increment));

        public void IncrementTop(float Increment) => Shapes.ForEach(s => s.IncrementTop(Increment));

        public void IncrementRotation(float Increment) => Shapes.ForEach(s => s.IncrementRotation(Increment));

        public void ScaleWidth(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom fScale = MsoScaleFrom.msoScaleFromTopLeft) =>
            Shapes.ForEach(s => s.ScaleWidth(Factor, RelativeToOriginalSize, fScale));

        public void ScaleHeight(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom fScale = MsoScaleFrom.msoScaleFromTopLeft) =>
            Shapes.ForEach(s => s.ScaleHeight(Factor, RelativeToOriginalSize, fScale));

        /// <summary>
        /// The ExportMode argument is never read, so every mode gives the same result here; in
        /// PowerPoint, the mode decides how ScaleWidth and ScaleHeight set the size of the exported
        /// image.
        /// </summary>
        public void Export(string PathName, PpShapeFormat Filter, int ScaleWidth = 0, int ScaleHeight = 0, PpExportMode ExportMode = PpExportMode.ppRelativeToSlide)
        {
            var box = Bounds(Shapes);
            ShapeImpl.ExportArea(PathName, Filter, ScaleWidth, ScaleHeight, box.Width, box.Height, First("Export").FillImpl);
        }

        public IEnumerator GetEnumerator() => Shapes.GetEnumerator();
    }
}
