// Stand-in for PowerPoint's interop assembly: in-memory shapes, shape collections, groups, shape
// ranges and placeholders, doing the geometry, grouping, ordering, copying and selection on their own
// data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint.InMemory
{
    /// <summary>
    /// Keeps PowerPoint slide shapes in memory. A ShapesImpl list holds ShapeImpl objects in
    /// stacking order. A group is a ShapeImpl whose Children is another ShapesImpl owned by that
    /// shape, so slide, ID allocation and z-order are looked up through the group's owner. Each Add
    /// method builds its shape through New, which takes the next ID and names the shape after it,
    /// and then Add marks the presentation unsaved. A group's position and size come from its
    /// members' bounds, and moving or resizing the group moves or scales each member. Clone copies
    /// a shape with its ID and name, and CloneAsNew renumbers both for paste and duplicate.
    /// </summary>
    public class ShapesImpl : Shapes
    {
        internal readonly PresentationImpl Pres;
        internal readonly object Owner;
        internal readonly List<ShapeImpl> List = new List<ShapeImpl>();
        internal int NextId = 2;

        internal ShapesImpl(PresentationImpl pres, object owner)
        {
            Pres = pres;
            Owner = owner;
        }

        /// <summary>The slide the collection is on (through groups), or null on a master or layout.</summary>
        internal SlideImpl Slide => Owner is ShapeImpl group ? group.Owner.Slide : Owner as SlideImpl;

        /// <summary>Shape IDs are unique on a slide, group members included.</summary>
        internal int AllocId() => Owner is ShapeImpl group ? group.Owner.AllocId() : NextId++;

        internal IEnumerable<ShapeImpl> AllShapes() => List.SelectMany(s => new[] { s }.Concat(s.Children?.AllShapes() ?? Enumerable.Empty<ShapeImpl>()));

        /// <summary>Position of each shape in the slide's stacking order, group members counted after their group.</summary>
        internal int ZOrderOf(ShapeImpl shape)
        {
            if (Owner is ShapeImpl group)
            {
                return group.Owner.ZOrderOf(shape);
            }
            var position = 0;
            foreach (var each in AllShapes())
            {
                position++;
                if (each == shape)
                {
                    return position;
                }
            }
            return 0;
        }

        public int Count => List.Count;

        public Application Application => Pres.App;

        public object Parent => Owner;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Shape this[object Index] => Item(Index);

        public Shape Item(object Index) => Microsoft.Office.Interop.PowerPoint.InMemory.Index.One(List, Index, s => s.Name, "Shapes.Item");

        public ShapeRange Range(object Index = null) => new ShapeRangeImpl(Microsoft.Office.Interop.PowerPoint.InMemory.Index.Many(List, Index, s => s.Name, "Shapes.Range"));

        internal ShapeImpl Add(ShapeImpl shape)
        {
            List.Add(shape);
            Pres.Saved = MsoTriState.msoFalse;
            return shape;
        }

        internal ShapeImpl New(string baseName, MsoShapeType type, MsoAutoShapeType autoShape, float left, float top, float width, float height)
        {
            var id = AllocId();
            return new ShapeImpl(this, id, baseName + " " + (id - 1), type, autoShape, left, top, width, height);
        }

        public Shape AddShape(MsoAutoShapeType Type, float Left, float Top, float Width, float Height)
        {
            var shape = New(AutoShapeName(Type), MsoShapeType.msoAutoShape, Type, Left, Top, Width, Height);
            shape.Text = new TextStore(shape, Pres.Theme.FontScheme.MinorFontsImpl.Latin.Name, 18, Rgb.Of(255, 255, 255));
            shape.Text.ParagraphImpl.Alignment = PpParagraphAlignment.ppAlignCenter;
            shape.Text.AutoSize = PpAutoSize.ppAutoSizeNone;
            shape.FillImpl.SetSolid(Pres.Theme.Colors.Slots[4].RGB);
            shape.LineImpl.ForeColorImpl.RGB = Rgb.FromHex("2F528F");
            shape.LineImpl.Weight = 1f;
            if (DefaultAdjustments.TryGetValue(Type, out var values))
            {
                shape.AdjustmentsImpl.Values.AddRange(values);
            }
            return Add(shape);
        }

        /// <summary>
        /// The handles a new AutoShape starts with: lengths as fractions of its shorter side,
        /// angles in degrees clockwise from three o'clock.
        /// </summary>
        private static readonly Dictionary<MsoAutoShapeType, float[]> DefaultAdjustments = new Dictionary<MsoAutoShapeType, float[]>
        {
            [MsoAutoShapeType.msoShapeRoundedRectangle] = new[] { 0.16667f },
            [MsoAutoShapeType.msoShapeDonut] = new[] { 0.25f },
            [MsoAutoShapeType.msoShapeBlockArc] = new[] { 180f, 0f, 0.25f },
            [MsoAutoShapeType.msoShapePie] = new[] { 0f, 270f },
            [MsoAutoShapeType.msoShapeArc] = new[] { 270f, 0f },
        };

        /// <summary>The name PowerPoint gives an AutoShape: its kind in words.</summary>
        private static string AutoShapeName(MsoAutoShapeType type)
        {
            switch (type)
            {
                case MsoAutoShapeType.msoShapeRoundedRectangle:
                    return "Rectangle: Rounded Corners";
                default:
                    var name = type.ToString();
                    name = name.StartsWith("msoShape") ? name.Substring(8) : name;
                    return Regex.Replace(name, "(?<=[a-z])(?=[A-Z0-9])", " ");
            }
        }

        public Shape AddTextbox(MsoTextOrientation Orientation, float Left, float Top, float Width, float Height)
        {
            var shape = New("TextBox", MsoShapeType.msoTextBox, MsoAutoShapeType.msoShapeRectangle, Left, Top, Width, Height);
            shape.Text = new TextStore(shape, Pres.Theme.FontScheme.MinorFontsImpl.Latin.Name, 18, 0) { Orientation = Orientation };
            shape.FillImpl.Visible = MsoTriState.msoFalse;
            shape.LineImpl.Visible = MsoTriState.msoFalse;
            return Add(shape);
        }

        /// <summary>
        /// Adds a picture from a file. A width or height of -1 takes the picture's own size (pixels at
        /// 96 dpi), keeping its proportions when only one side is given.
        /// </summary>
        public Shape AddPicture(string FileName, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width = -1, float Height = -1)
        {
            // SaveWithDocument is not checked against LinkToFile in this stub. PowerPoint fails
            // when both are false, since the picture would then be neither linked nor stored.
            if (string.IsNullOrEmpty(FileName) || !System.IO.File.Exists(FileName))
            {
                throw Errors.Invalid("Shapes.AddPicture", "The specified file wasn't found.");
            }
            var size = ImageFiles.ReadSize(FileName) ?? throw Errors.Invalid("Shapes.AddPicture", "The file is not a picture PowerPoint can read.");
            float naturalWidth = size.Width * 72f / 96f, naturalHeight = size.Height * 72f / 96f;
            if (Width < 0 && Height < 0)
            {
                Width = naturalWidth;
                Height = naturalHeight;
            }
            else if (Width < 0)
            {
                Width = Height * naturalWidth / naturalHeight;
            }
            else if (Height < 0)
            {
                Height = Width * naturalHeight / naturalWidth;
            }
            var shape = New("Picture", LinkToFile == MsoTriState.msoTrue ? MsoShapeType.msoLinkedPicture : MsoShapeType.msoPicture, MsoAutoShapeType.msoShapeRectangle, Left, Top, Width, Height);
            shape.PicturePath = System.IO.Path.GetFullPath(FileName);
            shape.OriginalWidth = naturalWidth;
            shape.OriginalHeight = naturalHeight;
            shape.LockAspectRatio = MsoTriState.msoTrue;
            shape.FillImpl.Visible = MsoTriState.msoFalse;
            shape.LineImpl.Visible = MsoTriState.msoFalse;
            return Add(shape);
        }

        /// <summary>Adds a straight line; a line drawn right-to-left or upwards is flipped.</summary>
        public Shape AddLine(float BeginX, float BeginY, float EndX, float EndY)
        {
            var shape = New("Straight Connector", MsoShapeType.msoLine, MsoAutoShapeType.msoShapeMixed,
                Math.Min(BeginX, EndX), Math.Min(BeginY, EndY), Math.Abs(EndX - BeginX), Math.Abs(EndY - BeginY));
            shape.HorizontalFlipValue = EndX < BeginX;
            shape.VerticalFlipValue = EndY < BeginY;
            shape.FillImpl.Visible = MsoTriState.msoFalse;
            shape.LineImpl.ForeColorImpl.RGB = Pres.Theme.Colors.Slots[4].RGB;
            shape.LineImpl.Weight = 0.5f;
            shape.IsConnector = true;
            return Add(shape);
        }

        /// <summary>
        /// Adds a sound or video file. PowerPoint sizes it from the media; the in-memory PowerPoint
        /// cannot read media, so without a size it uses a 4:3 frame a third of the slide wide.
        /// </summary>
        public Shape AddMediaObject2(string FileName, MsoTriState LinkToFile = MsoTriState.msoFalse, MsoTriState SaveWithDocument = MsoTriState.msoTrue, float Left = 0, float Top = 0, float Width = -1, float Height = -1)
        {
            if (string.IsNullOrEmpty(FileName) || !System.IO.File.Exists(FileName))
            {
                throw Errors.Invalid("Shapes.AddMediaObject2", "The specified file wasn't found.");
            }
            var width = Width > 0 ? Width : Height > 0 ? Height * 4 / 3 : Pres.SlideWidth / 3;
            var height = Height > 0 ? Height : width * 3 / 4;
            var shape = New("Media", MsoShapeType.msoMedia, MsoAutoShapeType.msoShapeRectangle, Left, Top, width, height);
            shape.PicturePath = System.IO.Path.GetFullPath(FileName);
            shape.FillImpl.Visible = MsoTriState.msoFalse;
            shape.LineImpl.Visible = MsoTriState.msoFalse;
            return Add(shape);
        }

        public FreeformBuilder BuildFreeform(MsoEditingType EditingType, float X1, float Y1) => new FreeformBuilderImpl(this, EditingType, X1, Y1);

        internal ShapeImpl AddPlaceholder(PpPlaceholderType type, string baseName, float left, float top, float width, float height, bool hasText)
        {
            var shape = New(baseName, MsoShapeType.msoPlaceholder, MsoAutoShapeType.msoShapeRectangle, left, top, width, height);
            shape.PlaceholderType = type;
            if (hasText)
            {
                var title = type == PpPlaceholderType.ppPlaceholderTitle || type == PpPlaceholderType.ppPlaceholderCenterTitle;
                var font = title ? Pres.Theme.FontScheme.MajorFontsImpl.Latin.Name : Pres.Theme.FontScheme.MinorFontsImpl.Latin.Name;
                var size = title ? 44 : type == PpPlaceholderType.ppPlaceholderSubtitle ? 24 : type == PpPlaceholderType.ppPlaceholderBody && Slide?.IsNotesPage == true ? 12 : 28;
                shape.Text = new TextStore(shape, font, size, 0);
            }
            shape.FillImpl.Visible = MsoTriState.msoFalse;
            shape.LineImpl.Visible = MsoTriState.msoFalse;
            return Add(shape);
        }

        /// <summary>Pastes the clipboard: copies of the copied shapes, or a text box with copied text.</summary>
        public ShapeRange Paste()
        {
            var clipboard = Pres.App.Clipboard;
            if (clipboard.Shapes.Count == 0 && clipboard.Text == null)
            {
                throw Errors.Invalid("Shapes.Paste", "Clipboard is empty or contains data which may not be pasted here.");
            }
            if (clipboard.Shapes.Count == 0)
            {
                var box = (ShapeImpl)AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, Pres.SlideWidth / 2, 40);
                box.Text.Value = clipboard.Text;
                return new ShapeRangeImpl(new[] { box });
            }
            var pasted = clipboard.Shapes.Select(s => Add(s.CloneAsNew(this))).ToList();
            return new ShapeRangeImpl(pasted);
        }

        /// <summary>
        /// Pastes in a given format. Picture formats give one picture shape over the copied shapes'
        /// bounds (its pixels would come from PowerPoint's renderer); the others paste the shapes.
        /// </summary>
        public ShapeRange PasteSpecial(PpPasteDataType DataType = PpPasteDataType.ppPasteDefault, MsoTriState DisplayAsIcon = MsoTriState.msoFalse, string IconFileName = "", int IconIndex = 0, string IconLabel = "", MsoTriState Link = MsoTriState.msoFalse)
        {
            var clipboard = Pres.App.Clipboard;
            // DisplayAsIcon, the icon arguments and Link are ignored in this stub. In PowerPoint
            // they paste the content as an icon or as a linked object.
            switch (DataType)
            {
                case PpPasteDataType.ppPasteBitmap:
                case PpPasteDataType.ppPasteEnhancedMetafile:
                case PpPasteDataType.ppPasteMetafilePicture:
                case PpPasteDataType.ppPasteGIF:
                case PpPasteDataType.ppPasteJPG:
                case PpPasteDataType.ppPastePNG:
                    if (clipboard.Shapes.Count == 0)
                    {
                        throw Errors.Invalid("Shapes.PasteSpecial", "Clipboard is empty or contains data which may not be pasted here.");
                    }
                    var (left, top, width, height) = ShapeRangeImpl.Bounds(clipboard.Shapes);
                    var picture = New("Picture", MsoShapeType.msoPicture, MsoAutoShapeType.msoShapeRectangle, left, top, width, height);
                    picture.OriginalWidth = width;
                    picture.OriginalHeight = height;
                    picture.FillImpl.Visible = MsoTriState.msoFalse;
                    picture.LineImpl.Visible = MsoTriState.msoFalse;
                    return new ShapeRangeImpl(new[] { Add(picture) });
                default:
                    return Paste();
            }
        }

        public Placeholders Placeholders => new PlaceholdersImpl(List.Where(s => s.PlaceholderType != null).ToList());

        public IEnumerator GetEnumerator() => List.ToList().GetEnumerator();
    }

    /// <summary>Collects the nodes of a freeform; ConvertToShape adds it, sized to its points.</summary>
    public class FreeformBuilderImpl : FreeformBuilder
    {
        private readonly ShapesImpl _shapes;
        private readonly List<(MsoSegmentType Segment, MsoEditingType Editing, float[] Points)> _nodes = new List<(MsoSegmentType, MsoEditingType, float[])>();

        internal FreeformBuilderImpl(ShapesImpl shapes, MsoEditingType editing, float x, float y)
        {
            _shapes = shapes;
            _nodes.Add((MsoSegmentType.msoSegmentLine, editing, new[] { x, y }));
        }

        public void AddNodes(MsoSegmentType SegmentType, MsoEditingType EditingType, float X1, float Y1, float X2 = 0, float Y2 = 0, float X3 = 0, float Y3 = 0)
        {
            var curveWithControls = SegmentType == MsoSegmentType.msoSegmentCurve && EditingType == MsoEditingType.msoEditingCorner;
            _nodes.Add((SegmentType, EditingType, curveWithControls ? new[] { X1, Y1, X2, Y2, X3, Y3 } : new[] { X1, Y1 }));
        }

        public Shape ConvertToShape()
        {
            var xs = _nodes.SelectMany(n => n.Points.Where((v, i) => i % 2 == 0)).ToList();
            var ys = _nodes.SelectMany(n => n.Points.Where((v, i) => i % 2 == 1)).ToList();
            var shape = _shapes.New("Freeform", MsoShapeType.msoFreeform, MsoAutoShapeType.msoShapeNotPrimitive, xs.Min(), ys.Min(), xs.Max() - xs.Min(), ys.Max() - ys.Min());
            shape.FillImpl.SetSolid(_shapes.Pres.Theme.Colors.Slots[4].RGB);
            shape.LineImpl.ForeColorImpl.RGB = Rgb.FromHex("2F528F");
            foreach (var node in _nodes)
            {
                var p = node.Points;
                shape.NodesImpl.Insert(shape.NodesImpl.Count, node.Segment, node.Editing, p[0], p[1], p.Length > 2 ? p[2] : 0, p.Length > 3 ? p[3] : 0, p.Length > 4 ? p[4] : 0, p.Length > 5 ? p[5] : 0);
            }
            return _shapes.Add(shape);
        }
    }

    public class PlaceholdersImpl : ListImpl<ShapeImpl>, Placeholders
    {
        internal PlaceholdersImpl(List<ShapeImpl> shapes) : base(shapes, s => s.Name, "Placeholders.Item")
        {
        }

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Shape this[int Index] => One(Index);

        public Shape Item(int Index) => One(Index);
    }

    public class PlaceholderFormatImpl : PlaceholderFormat
    {
        private readonly ShapeImpl _shape;

        internal PlaceholderFormatImpl(ShapeImpl shape)
        {
            _shape = shape;
        }

        public PpPlaceholderType Type => _shape.PlaceholderType.Value;

        /// <summary>
        /// This stub always gives msoAutoShape. PowerPoint reports the type of what the placeholder
        /// holds, such as a picture or a table.
        /// </summary>
        public MsoShapeType ContainedType => MsoShapeType.msoAutoShape;

        public string Name
        {
            get => _shape.Name;
            set => _shape.Name = value;
        }
    }

    public class ShapeImpl : Shape
    {
        internal ShapesImpl Owner;
        internal int IdValue;
        internal MsoShapeType ShapeType;
        internal MsoAutoShapeType AutoShape;
        internal float L, T, W, H;
        internal TextStore Text;
        internal readonly FillFormatImpl FillImpl = new FillFormatImpl();
        internal readonly LineFormatImpl LineImpl = new LineFormatImpl();
        internal readonly TagsImpl TagsImpl = new TagsImpl();
        internal ShapesImpl Children;
        internal ShapeImpl ParentGroupImpl;
        internal PpPlaceholderType? PlaceholderType;
        internal string PicturePath;
        internal float OriginalWidth, OriginalHeight;
        internal bool HorizontalFlipValue, VerticalFlipValue, IsConnector;
        internal readonly AdjustmentsImpl AdjustmentsImpl = new AdjustmentsImpl();
        internal PictureFormatImpl PictureFormatImpl;
        internal readonly ShadowFormatImpl ShadowImpl = new ShadowFormatImpl();
        internal readonly TextEffectFormatImpl TextEffectImpl = new TextEffectFormatImpl();
        internal readonly ShapeNodesImpl NodesImpl;
        internal readonly ThreeDFormatImpl ThreeDImpl = new ThreeDFormatImpl();
        internal readonly GlowFormatImpl GlowImpl = new GlowFormatImpl();
        internal readonly SoftEdgeFormatImpl SoftEdgeImpl = new SoftEdgeFormatImpl();
        internal readonly ReflectionFormatImpl ReflectionImpl = new ReflectionFormatImpl();
        internal readonly ConnectorFormatImpl ConnectorImpl = new ConnectorFormatImpl();
        internal readonly AnimationSettingsImpl AnimationImpl;

        internal ShapeImpl(ShapesImpl owner, int id, string name, MsoShapeType type, MsoAutoShapeType autoShape, float left, float top, float width, float height)
        {
            Owner = owner;
            IdValue = id;
            Name = name;
            ShapeType = type;
            AutoShape = autoShape;
            L = left;
            T = top;
            W = width;
            H = height;
            AnimationImpl = new AnimationSettingsImpl(this);
            NodesImpl = new ShapeNodesImpl(this);
        }

        internal bool HasText => Text != null;

        internal SlideImpl Slide => Owner?.Slide;

        internal ShapeImpl TopLevel => ParentGroupImpl?.TopLevel ?? this;

        internal bool IsGroup => Children != null;

        internal bool IsAlive => Owner != null && Owner.List.Contains(this) && (ParentGroupImpl?.IsAlive ?? Slide?.IsAlive ?? true);

        internal TextFrameImpl TextFrameImpl => HasText ? new TextFrameImpl(Text) : throw Errors.Invalid("Shape.TextFrame", "This type of shape cannot have a text frame.");

        internal ApplicationClass App => Owner.Pres.App;

        public Application Application => App;

        public object Parent => ParentGroupImpl != null ? ParentGroupImpl.Owner.Owner : Owner.Owner;

        public string Name { get; set; }

        public int Id => IdValue;

        public float Left
        {
            get => IsGroup ? ShapeRangeImpl.Bounds(Children.List).Left : L;
            set => Move(value - Left, 0);
        }

        public float Top
        {
            get => IsGroup ? ShapeRangeImpl.Bounds(Children.List).Top : T;
            set => Move(0, value - Top);
        }

        /// <summary>With the aspect ratio locked, setting one side scales the other with it.</summary>
        public float Width
        {
            get => IsGroup ? ShapeRangeImpl.Bounds(Children.List).Width : W;
            set => Resize(value, Locked && Width > 0 ? Height * value / Width : Height);
        }

        public float Height
        {
            get => IsGroup ? ShapeRangeImpl.Bounds(Children.List).Height : H;
            set => Resize(Locked && Height > 0 ? Width * value / Height : Width, value);
        }

        private bool Locked => LockAspectRatio == MsoTriState.msoTrue;

        internal void Move(float dx, float dy)
        {
            if (IsGroup)
            {
                Children.List.ForEach(c => c.Move(dx, dy));
            }
            else
            {
                L += dx;
                T += dy;
                NodesImpl.Transform(L, T, dx, dy, 1, 1);
            }
        }

        /// <summary>Resizes from the top-left corner; a group scales its members with it.</summary>
        internal void Resize(float width, float height)
        {
            if (width < 0 || height < 0)
            {
                throw Errors.Invalid("Shape.Width", "The size must not be negative.");
            }
            if (IsGroup)
            {
                var (left, top, oldWidth, oldHeight) = ShapeRangeImpl.Bounds(Children.List);
                var sx = oldWidth > 0 ? width / oldWidth : 1;
                var sy = oldHeight > 0 ? height / oldHeight : 1;
                foreach (var child in Children.List)
                {
                    child.Move(left + (child.Left - left) * sx - child.Left, top + (child.Top - top) * sy - child.Top);
                    child.Resize(child.Width * sx, child.Height * sy);
                }
            }
            else
            {
                NodesImpl.Transform(L, T, 0, 0, W > 0 ? width / W : 1, H > 0 ? height / H : 1);
                W = width;
                H = height;
            }
        }

        public float Rotation { get; set; }

        public int ZOrderPosition => Owner.ZOrderOf(this);

        public MsoShapeType Type => ShapeType;

        public MsoAutoShapeType AutoShapeType
        {
            get => AutoShape;
            set => AutoShape = value;
        }

        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;

        public MsoTriState LockAspectRatio { get; set; } = MsoTriState.msoFalse;

        public MsoTriState HorizontalFlip => HorizontalFlipValue ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public MsoTriState VerticalFlip => VerticalFlipValue ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public MsoTriState HasTextFrame => HasText ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public TextFrame TextFrame => TextFrameImpl;

        public TextFrame2 TextFrame2 => HasText ? new TextFrame2Impl(Text) : throw Errors.Invalid("Shape.TextFrame2", "This type of shape cannot have a text frame.");

        public FillFormat Fill => FillImpl;

        public LineFormat Line => LineImpl;

        public Tags Tags => TagsImpl;

        public GroupShapes GroupItems => IsGroup ? new GroupShapesImpl(Children) : throw Errors.Invalid("Shape.GroupItems", "This member can only be accessed for a group.");

        public Shape ParentGroup => ParentGroupImpl ?? throw Errors.Invalid("Shape.ParentGroup", "This member can only be accessed for a group member.");

        public MsoTriState Child => ParentGroupImpl != null ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        // The in-memory PowerPoint holds no OLE objects.
        public OLEFormat OLEFormat => throw Errors.Invalid("Shape.OLEFormat", "This member can only be accessed for an OLE object.");

        public PlaceholderFormat PlaceholderFormat => PlaceholderType != null ? new PlaceholderFormatImpl(this) : throw Errors.Invalid("Shape.PlaceholderFormat", "This member can only be accessed for a placeholder.");

        public string AlternativeText { get; set; } = string.Empty;

        public string Title { get; set; } = string.Empty;

        public PictureFormat PictureFormat => PictureFormatImpl = PictureFormatImpl ?? new PictureFormatImpl(this);

        public ShadowFormat Shadow => ShadowImpl;

        public TextEffectFormat TextEffect => TextEffectImpl;

        public ShapeNodes Nodes => NodesImpl;

        public AnimationSettings AnimationSettings => AnimationImpl;

        public MsoShapeStyleIndex ShapeStyle { get; set; } = MsoShapeStyleIndex.msoShapeStyleNotAPreset;

        public Adjustments Adjustments => AdjustmentsImpl;

        public ThreeDFormat ThreeD => ThreeDImpl;

        public GlowFormat Glow => GlowImpl;

        public SoftEdgeFormat SoftEdge => SoftEdgeImpl;

        public ReflectionFormat Reflection => ReflectionImpl;

        public MsoTriState Connector => IsConnector ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public ConnectorFormat ConnectorFormat => IsConnector ? ConnectorImpl : throw Errors.Invalid("Shape.ConnectorFormat", "This member can only be accessed for a connector.");

        /// <summary>
        /// HasChart, HasTable and HasSmartArt are always false in this stub, and Chart, Table and
        /// SmartArt always throw. PowerPoint reports true for, and returns the content of, shapes
        /// that hold a chart, table or SmartArt graphic.
        /// </summary>
        public MsoTriState HasChart => MsoTriState.msoFalse;

        public Chart Chart => throw Errors.Invalid("Shape.Chart", "This member can only be accessed for a chart.");

        public MsoTriState HasTable => MsoTriState.msoFalse;

        public Table Table => throw Errors.Invalid("Shape.Table", "This member can only be accessed for a table.");

        public MsoTriState HasSmartArt => MsoTriState.msoFalse;

        public SmartArt SmartArt => throw Errors.Invalid("Shape.SmartArt", "This member can only be accessed for a SmartArt.");

        /// <summary>Keeps this shape's fill, line and text formatting for Apply (the format painter).</summary>
        public void PickUp() => App.Clipboard.PickedUp = Clone(null);

        public void Apply()
        {
            var source = App.Clipboard.PickedUp ?? throw Errors.Invalid("Shape.Apply", "No formatting has been picked up.");
            source.FillImpl.CopyTo(FillImpl);
            source.LineImpl.CopyTo(LineImpl);
            if (source.HasText && HasText)
            {
                source.Text.CopyFormatTo(Text);
            }
        }

        /// <summary>The animation painter: keeps a copy of this shape's effects (main and interactive sequences).</summary>
        public void PickupAnimation()
        {
            var slide = Slide ?? throw Errors.Invalid("Shape.PickupAnimation", "The shape is not on a slide.");
            var picked = new TimeLineImpl(slide);
            slide.TimeLineImpl.CopyTo(picked, new Dictionary<ShapeImpl, ShapeImpl> { [this] = this });
            picked.Interactive.RemoveAll(s => s.Count == 0);
            App.Clipboard.AnimationSource = this;
            App.Clipboard.PickedAnimation = picked;
        }

        /// <summary>Replaces this shape's effects by the picked-up ones, added at the end of its slide's sequences.</summary>
        public void ApplyAnimation()
        {
            var picked = App.Clipboard.PickedAnimation ?? throw Errors.Invalid("Shape.ApplyAnimation", "No animation has been picked up.");
            var slide = Slide ?? throw Errors.Invalid("Shape.ApplyAnimation", "The shape is not on a slide.");
            slide.TimeLineImpl.Forget(this);
            picked.CopyTo(slide.TimeLineImpl, new Dictionary<ShapeImpl, ShapeImpl> { [App.Clipboard.AnimationSource] = this });
        }

        public void Delete()
        {
            if (Owner.List.Remove(this))
            {
                Slide?.TimeLineImpl.Forget(this);
                Owner.Pres.Saved = MsoTriState.msoFalse;
            }
        }

        /// <summary>Adds a copy of the shape on top of its collection, with a new ID and name.</summary>
        public ShapeRange Duplicate() => new ShapeRangeImpl(new[] { Owner.Add(CloneAsNew(Owner)) });

        /// <summary>
        /// Selects the shape in the window that shows its slide. As in PowerPoint, a shape on a slide
        /// other than the one shown cannot be selected.
        /// </summary>
        public void Select(MsoTriState Replace = MsoTriState.msoTrue) => ShapeRangeImpl.SelectShapes(new List<ShapeImpl> { this }, Replace, "Shape.Select");

        public ShapeRange Ungroup()
        {
            if (!IsGroup)
            {
                throw Errors.Invalid("Shape.Ungroup", "This member can only be accessed for a group.");
            }
            var at = Owner.List.IndexOf(this);
            var members = Children.List.ToList();
            foreach (var member in members)
            {
                member.Owner = Owner;
                member.ParentGroupImpl = null;
            }
            Owner.List.RemoveAt(at);
            Owner.List.InsertRange(at, members);
            return new ShapeRangeImpl(members);
        }

        public void ZOrder(MsoZOrderCmd ZOrderCmd)
        {
            var list = Owner.List;
            var at = list.IndexOf(this);
            int to;
            switch (ZOrderCmd)
            {
                case MsoZOrderCmd.msoBringToFront:
                    to = list.Count - 1;
                    break;
                case MsoZOrderCmd.msoSendToBack:
                    to = 0;
                    break;
                case MsoZOrderCmd.msoBringForward:
                    to = Math.Min(list.Count - 1, at + 1);
                    break;
                case MsoZOrderCmd.msoSendBackward:
                    to = Math.Max(0, at - 1);
                    break;
                default:
                    return;
            }
            list.RemoveAt(at);
            list.Insert(to, this);
        }

        public void Flip(MsoFlipCmd FlipCmd)
        {
            if (FlipCmd == MsoFlipCmd.msoFlipHorizontal)
            {
                HorizontalFlipValue = !HorizontalFlipValue;
            }
            else
            {
                VerticalFlipValue = !VerticalFlipValue;
            }
        }

        public void Copy() => App.Clipboard.SetShapes(new[] { this });

        public void Cut()
        {
            Copy();
            Delete();
        }

        public void IncrementLeft(float Increment) => Move(Increment, 0);

        public void IncrementTop(float Increment) => Move(0, Increment);

        public void IncrementRotation(float Increment) => Rotation = ((Rotation + Increment) % 360 + 360) % 360;

        public void ScaleWidth(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom fScale = MsoScaleFrom.msoScaleFromTopLeft)
        {
            var basis = Original(RelativeToOriginalSize, OriginalWidth, Width, "Shape.ScaleWidth");
            var old = Width;
            Width = basis * Factor;
            Left -= Anchor(fScale) * (Width - old);
        }

        public void ScaleHeight(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom fScale = MsoScaleFrom.msoScaleFromTopLeft)
        {
            var basis = Original(RelativeToOriginalSize, OriginalHeight, Height, "Shape.ScaleHeight");
            var old = Height;
            Height = basis * Factor;
            Top -= Anchor(fScale) * (Height - old);
        }

        private float Original(MsoTriState relative, float original, float current, string member)
        {
            if (relative != MsoTriState.msoTrue)
            {
                return current;
            }
            if (PicturePath == null && ShapeType != MsoShapeType.msoPicture)
            {
                throw Errors.Invalid(member, "RelativeToOriginalSize can only be true for a picture.");
            }
            return original;
        }

        private static float Anchor(MsoScaleFrom from) => from == MsoScaleFrom.msoScaleFromMiddle ? 0.5f : from == MsoScaleFrom.msoScaleFromBottomRight ? 1f : 0f;

        /// <summary>
        /// Writes the shape as an image file of its size (96 dpi unless a size is given). Nothing is
        /// drawn, which takes PowerPoint's renderer: the image is filled with the shape's fill colour.
        /// </summary>
        public void Export(string PathName, PpShapeFormat Filter, int ScaleWidth = 0, int ScaleHeight = 0, PpExportMode ExportMode = PpExportMode.ppRelativeToSlide) =>
            ExportArea(PathName, Filter, ScaleWidth, ScaleHeight, Width, Height, FillImpl);

        internal static void ExportArea(string path, PpShapeFormat filter, int scaleWidth, int scaleHeight, float width, float height, FillFormatImpl fill)
        {
            var w = scaleWidth > 0 ? scaleWidth : (int)Math.Round(width * 96 / 72);
            var h = scaleHeight > 0 ? scaleHeight : (int)Math.Round(height * 96 / 72);
            var name = filter.ToString().Substring("ppShapeFormat".Length);
            ImageFiles.WriteBlank(path, name, w, h, fill.Visible == MsoTriState.msoFalse ? Rgb.Of(255, 255, 255) : fill.ForeColorImpl.RGB);
        }

        /// <summary>A copy keeping ID and name, for a new owner (or for the clipboard when owner is null).</summary>
        internal ShapeImpl Clone(ShapesImpl owner, Dictionary<ShapeImpl, ShapeImpl> map = null)
        {
            var copy = new ShapeImpl(owner, IdValue, Name, ShapeType, AutoShape, L, T, W, H)
            {
                Rotation = Rotation,
                Visible = Visible,
                LockAspectRatio = LockAspectRatio,
                HorizontalFlipValue = HorizontalFlipValue,
                VerticalFlipValue = VerticalFlipValue,
                IsConnector = IsConnector,
                PlaceholderType = PlaceholderType,
                PicturePath = PicturePath,
                OriginalWidth = OriginalWidth,
                OriginalHeight = OriginalHeight,
                AlternativeText = AlternativeText,
                Title = Title,
                ShapeStyle = ShapeStyle,
            };
            map?.Add(this, copy);
            if (HasText)
            {
                copy.Text = Text.Clone(copy);
            }
            FillImpl.CopyTo(copy.FillImpl);
            LineImpl.CopyTo(copy.LineImpl);
            TagsImpl.CopyTo(copy.TagsImpl);
            copy.AdjustmentsImpl.Values.AddRange(AdjustmentsImpl.Values);
            copy.NodesImpl.List.AddRange(NodesImpl.List.Select(n => n.Copy()));
            PictureFormatImpl?.CopyTo((PictureFormatImpl)copy.PictureFormat);
            if (IsGroup)
            {
                copy.Children = new ShapesImpl(owner?.Pres ?? Owner.Pres, copy);
                foreach (var child in Children.List)
                {
                    var childCopy = child.Clone(copy.Children, map);
                    childCopy.ParentGroupImpl = copy;
                    copy.Children.List.Add(childCopy);
                }
            }
            return copy;
        }

        /// <summary>A copy for a collection with new IDs and names (paste, duplicate).</summary>
        internal ShapeImpl CloneAsNew(ShapesImpl owner)
        {
            var copy = Clone(owner);
            copy.Renumber(owner);
            return copy;
        }

        private void Renumber(ShapesImpl owner)
        {
            Owner = owner;
            IdValue = owner.AllocId();
            Name = Regex.Replace(Name, @"\s\d+$", string.Empty) + " " + (IdValue - 1);
            if (IsGroup)
            {
                foreach (var child in Children.List)
                {
                    child.Renumber(Children);
                }
            }
        }
    }

    public class GroupShapesImpl : GroupShapes
    {
        private readonly ShapesImpl _members;

        internal GroupShapesImpl(ShapesImpl members)
        {
            _members = members;
        }

        public int Count => _members.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Shape this[object Index] => Item(Index);

        public Shape Item(object Index) => _members.Item(Index);

        public ShapeRange Range(object Index) => _members.Range(Index);

        public IEnumerator GetEnumerator() => _members.GetEnumerator();
    }
}
