// Stand-in for PowerPoint's interop assembly: in-memory colour, fill and line formats (PowerPoint's
// and Office.Core's), and the plain property holders for pictures, shadows, 3-D, glow, soft edges,
// reflections, nodes, adjustments, connectors and the old animation settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint.InMemory
{
    /// <summary>A colour: an RGB value, or a theme colour slot.</summary>
    public class ColorFormatImpl : ColorFormat, Microsoft.Office.Core.ColorFormat
    {
        private static readonly ThemeColorSchemeImpl DefaultScheme = new ThemeColorSchemeImpl();
        private int _rgb;
        private MsoThemeColorIndex _themeColor = MsoThemeColorIndex.msoNotThemeColor;

        public int RGB
        {
            get => _rgb;
            set
            {
                _rgb = value;
                Type = MsoColorType.msoColorTypeRGB;
                _themeColor = MsoThemeColorIndex.msoNotThemeColor;
            }
        }

        public MsoColorType Type { get; internal set; } = MsoColorType.msoColorTypeRGB;

        /// <summary>
        /// A theme colour slot. Its RGB value is taken from Office's default theme (Dark 1 to Followed
        /// Hyperlink); the text and background slots map to Dark 1/Light 1 and Dark 2/Light 2.
        /// </summary>
        public MsoThemeColorIndex ObjectThemeColor
        {
            get => _themeColor;
            set
            {
                _themeColor = value;
                var slot = (int)value;
                if (slot >= 13 && slot <= 16)
                {
                    slot = new[] { 1, 2, 3, 4 }[slot - 13];
                }
                if (slot >= 1 && slot <= 12)
                {
                    _rgb = DefaultScheme.Slots[slot - 1].RGB;
                    Type = MsoColorType.msoColorTypeScheme;
                }
            }
        }

        public PpColorSchemeIndex SchemeColor { get; set; } = PpColorSchemeIndex.ppNotSchemeColor;

        public float TintAndShade { get; set; }

        public float Brightness { get; set; }

        internal void CopyTo(ColorFormatImpl other)
        {
            other._rgb = _rgb;
            other.Type = Type;
            other._themeColor = _themeColor;
            other.SchemeColor = SchemeColor;
            other.TintAndShade = TintAndShade;
            other.Brightness = Brightness;
        }
    }

    /// <summary>The same colour set on several shapes: read from the first, written to all.</summary>
    public class ColorFormatGroup : ColorFormat
    {
        private readonly List<ColorFormatImpl> _colors;

        internal ColorFormatGroup(List<ColorFormatImpl> colors)
        {
            _colors = colors;
        }

        public int RGB
        {
            get => _colors[0].RGB;
            set => _colors.ForEach(c => c.RGB = value);
        }

        public MsoColorType Type => _colors.Select(c => c.Type).Distinct().Count() == 1 ? _colors[0].Type : MsoColorType.msoColorTypeMixed;

        public MsoThemeColorIndex ObjectThemeColor
        {
            get => _colors[0].ObjectThemeColor;
            set => _colors.ForEach(c => c.ObjectThemeColor = value);
        }

        public PpColorSchemeIndex SchemeColor
        {
            get => _colors[0].SchemeColor;
            set => _colors.ForEach(c => c.SchemeColor = value);
        }

        public float TintAndShade
        {
            get => _colors[0].TintAndShade;
            set => _colors.ForEach(c => c.TintAndShade = value);
        }

        public float Brightness
        {
            get => _colors[0].Brightness;
            set => _colors.ForEach(c => c.Brightness = value);
        }
    }

    public class FillFormatImpl : FillFormat, Microsoft.Office.Core.FillFormat
    {
        internal readonly ColorFormatImpl ForeColorImpl = new ColorFormatImpl();
        internal readonly ColorFormatImpl BackColorImpl = new ColorFormatImpl();
        internal readonly GradientStopsImpl Stops = new GradientStopsImpl();
        internal string PictureFile;

        public FillFormatImpl()
        {
            BackColorImpl.RGB = Rgb.Of(255, 255, 255);
        }

        internal void SetGradient()
        {
            Type = MsoFillType.msoFillGradient;
            Visible = MsoTriState.msoTrue;
        }

        internal void SetSolid(int rgb)
        {
            ForeColorImpl.RGB = rgb;
            Type = MsoFillType.msoFillSolid;
            Visible = MsoTriState.msoTrue;
        }

        public ColorFormat ForeColor => ForeColorImpl;

        public ColorFormat BackColor => BackColorImpl;

        public MsoFillType Type { get; private set; } = MsoFillType.msoFillSolid;

        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;

        public float Transparency { get; set; }

        public GradientStops GradientStops => Stops;

        public float GradientAngle { get; set; }

        public MsoTriState RotateWithObject { get; set; }

        public void Solid()
        {
            Type = MsoFillType.msoFillSolid;
            Visible = MsoTriState.msoTrue;
        }

        public void Background()
        {
            Type = MsoFillType.msoFillBackground;
            Visible = MsoTriState.msoTrue;
        }

        public void UserPicture(string PictureFile)
        {
            if (!System.IO.File.Exists(PictureFile))
            {
                throw Errors.Invalid("FillFormat.UserPicture", "The specified file wasn't found.");
            }
            this.PictureFile = System.IO.Path.GetFullPath(PictureFile);
            Type = MsoFillType.msoFillPicture;
            Visible = MsoTriState.msoTrue;
        }

        /// <summary>A gradient from the fore colour to its shade: two stops.</summary>
        public void OneColorGradient(MsoGradientStyle Style, int Variant, float Degree)
        {
            Stops.List.Clear();
            Stops.Insert(ForeColorImpl.RGB, 0);
            var r = ForeColorImpl.RGB & 0xFF;
            var g = (ForeColorImpl.RGB >> 8) & 0xFF;
            var b = (ForeColorImpl.RGB >> 16) & 0xFF;
            Stops.Insert(Rgb.Of((int)(r * Degree), (int)(g * Degree), (int)(b * Degree)), 1);
            Type = MsoFillType.msoFillGradient;
            Visible = MsoTriState.msoTrue;
            GradientAngle = Style == MsoGradientStyle.msoGradientVertical ? 0 : 90;
        }

        /// <summary>
        /// Variant is ignored here too, unlike PowerPoint, where it chooses among the gradient
        /// variants; every style other than vertical again gets an angle of 90.
        /// </summary>
        public void TwoColorGradient(MsoGradientStyle Style, int Variant)
        {
            Stops.List.Clear();
            Stops.Insert(ForeColorImpl.RGB, 0);
            Stops.Insert(BackColorImpl.RGB, 1);
            Type = MsoFillType.msoFillGradient;
            Visible = MsoTriState.msoTrue;
            GradientAngle = Style == MsoGradientStyle.msoGradientVertical ? 0 : 90;
        }

        Microsoft.Office.Core.ColorFormat Microsoft.Office.Core.FillFormat.ForeColor => ForeColorImpl;

        Microsoft.Office.Core.ColorFormat Microsoft.Office.Core.FillFormat.BackColor => BackColorImpl;

        internal void CopyTo(FillFormatImpl other)
        {
            ForeColorImpl.CopyTo(other.ForeColorImpl);
            BackColorImpl.CopyTo(other.BackColorImpl);
            other.Type = Type;
            other.Visible = Visible;
            other.Transparency = Transparency;
            other.GradientAngle = GradientAngle;
            other.PictureFile = PictureFile;
            other.Stops.List.Clear();
            other.Stops.List.AddRange(Stops.List.Select(s => s.Clone()));
        }
    }

    /// <summary>The fill of several shapes: read from the first, written to all.</summary>
    public class FillFormatGroup : FillFormat
    {
        private readonly List<FillFormatImpl> _fills;

        internal FillFormatGroup(List<FillFormatImpl> fills)
        {
            _fills = fills;
        }

        public ColorFormat ForeColor => new ColorFormatGroup(_fills.Select(f => f.ForeColorImpl).ToList());

        public ColorFormat BackColor => new ColorFormatGroup(_fills.Select(f => f.BackColorImpl).ToList());

        public MsoFillType Type => _fills.Select(f => f.Type).Distinct().Count() == 1 ? _fills[0].Type : MsoFillType.msoFillMixed;

        public MsoTriState Visible
        {
            get => _fills.Select(f => f.Visible).Distinct().Count() == 1 ? _fills[0].Visible : MsoTriState.msoTriStateMixed;
            set => _fills.ForEach(f => f.Visible = value);
        }

        public float Transparency
        {
            get => _fills[0].Transparency;
            set => _fills.ForEach(f => f.Transparency = value);
        }

        public GradientStops GradientStops => _fills[0].GradientStops;

        public MsoTriState RotateWithObject
        {
            get => _fills[0].RotateWithObject;
            set => _fills.ForEach(f => f.RotateWithObject = value);
        }

        public float GradientAngle
        {
            get => _fills[0].GradientAngle;
            set => _fills.ForEach(f => f.GradientAngle = value);
        }

        public void Solid() => _fills.ForEach(f => f.Solid());

        public void Background() => _fills.ForEach(f => f.Background());

        public void UserPicture(string PictureFile) => _fills.ForEach(f => f.UserPicture(PictureFile));

        public void OneColorGradient(MsoGradientStyle Style, int Variant, float Degree) => _fills.ForEach(f => f.OneColorGradient(Style, Variant, Degree));

        public void TwoColorGradient(MsoGradientStyle Style, int Variant) => _fills.ForEach(f => f.TwoColorGradient(Style, Variant));
    }

    public class LineFormatImpl : LineFormat, Microsoft.Office.Core.LineFormat
    {
        internal readonly ColorFormatImpl ForeColorImpl = new ColorFormatImpl();
        internal readonly ColorFormatImpl BackColorImpl = new ColorFormatImpl();

        public ColorFormat ForeColor => ForeColorImpl;

        public ColorFormat BackColor => BackColorImpl;

        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;

        public float Weight { get; set; } = 0.75f;

        public float Transparency { get; set; }

        Microsoft.Office.Core.ColorFormat Microsoft.Office.Core.LineFormat.ForeColor => ForeColorImpl;

        Microsoft.Office.Core.ColorFormat Microsoft.Office.Core.LineFormat.BackColor => BackColorImpl;

        internal void CopyTo(LineFormatImpl other)
        {
            ForeColorImpl.CopyTo(other.ForeColorImpl);
            BackColorImpl.CopyTo(other.BackColorImpl);
            other.Visible = Visible;
            other.Weight = Weight;
            other.Transparency = Transparency;
        }
    }

    /// <summary>The line of several shapes: read from the first, written to all.</summary>
    public class LineFormatGroup : LineFormat
    {
        private readonly List<LineFormatImpl> _lines;

        internal LineFormatGroup(List<LineFormatImpl> lines)
        {
            _lines = lines;
        }

        public ColorFormat ForeColor => new ColorFormatGroup(_lines.Select(l => l.ForeColorImpl).ToList());

        public ColorFormat BackColor => new ColorFormatGroup(_lines.Select(l => l.BackColorImpl).ToList());

        public MsoTriState Visible
        {
            get => _lines.Select(l => l.Visible).Distinct().Count() == 1 ? _lines[0].Visible : MsoTriState.msoTriStateMixed;
            set => _lines.ForEach(l => l.Visible = value);
        }

        public float Weight
        {
            get => _lines[0].Weight;
            set => _lines.ForEach(l => l.Weight = value);
        }

        public float Transparency
        {
            get => _lines[0].Transparency;
            set => _lines.ForEach(l => l.Transparency = value);
        }
    }

    public class GradientStopsImpl : GradientStops
    {
        internal readonly List<GradientStopImpl> List = new List<GradientStopImpl>();

        public int Count => List.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public GradientStop this[int Index] => Microsoft.Office.Interop.PowerPoint.InMemory.Index.One(List, Index, s => null, "GradientStops.Item");

        public void Insert(int RGB, float Position, float Transparency = 0, int Index = -1)
        {
            var stop = new GradientStopImpl { Position = Position, Transparency = Transparency };
            stop.ColorImpl.RGB = RGB;
            if (Index < 1 || Index > List.Count)
            {
                List.Add(stop);
            }
            else
            {
                List.Insert(Index - 1, stop);
            }
        }

        public void Delete(int Index = -1)
        {
            if (Index < 0)
            {
                List.Clear();
                return;
            }
            List.Remove(Microsoft.Office.Interop.PowerPoint.InMemory.Index.One(List, Index, s => null, "GradientStops.Delete"));
        }

        public IEnumerator GetEnumerator() => List.ToList().GetEnumerator();
    }

    public class GradientStopImpl : GradientStop
    {
        internal readonly ColorFormatImpl ColorImpl = new ColorFormatImpl();

        public Microsoft.Office.Core.ColorFormat Color => ColorImpl;

        public float Position { get; set; }

        public float Transparency { get; set; }

        internal GradientStopImpl Clone()
        {
            var copy = new GradientStopImpl { Position = Position, Transparency = Transparency };
            ColorImpl.CopyTo(copy.ColorImpl);
            return copy;
        }
    }

    public class PictureFormatImpl : PictureFormat
    {
        private readonly ShapeImpl _shape;
        private readonly CropImpl _crop;

        internal PictureFormatImpl(ShapeImpl shape)
        {
            _shape = shape;
            _crop = new CropImpl(this);
        }

        internal ShapeImpl Shape => _shape;

        /// <summary>Cropping a side trims the picture and the shape by the same number of points.</summary>
        public float CropLeft
        {
            get => _cropLeft;
            set => Trim(ref _cropLeft, value, true, true);
        }

        public float CropTop
        {
            get => _cropTop;
            set => Trim(ref _cropTop, value, false, true);
        }

        public float CropRight
        {
            get => _cropRight;
            set => Trim(ref _cropRight, value, true, false);
        }

        public float CropBottom
        {
            get => _cropBottom;
            set => Trim(ref _cropBottom, value, false, false);
        }

        private float _cropLeft, _cropTop, _cropRight, _cropBottom;

        private void Trim(ref float side, float value, bool horizontal, bool leading)
        {
            var delta = value - side;
            side = value;
            if (horizontal)
            {
                _shape.Resize(Math.Max(0, _shape.Width - delta), _shape.Height);
                if (leading)
                {
                    _shape.Move(delta, 0);
                }
            }
            else
            {
                _shape.Resize(_shape.Width, Math.Max(0, _shape.Height - delta));
                if (leading)
                {
                    _shape.Move(0, delta);
                }
            }
        }

        public Crop Crop => _crop;

        public float Brightness { get; set; } = 0.5f;

        public float Contrast { get; set; } = 0.5f;

        public int TransparencyColor { get; set; }

        public MsoTriState TransparentBackground { get; set; } = MsoTriState.msoFalse;

        /// <summary>Undoes cropping so that the whole picture fills the shape again.</summary>
        public void CropToFit()
        {
            _cropLeft = _cropTop = _cropRight = _cropBottom = 0;
            _crop.Reset();
        }

        public void IncrementBrightness(float Increment) => Brightness = Math.Max(0, Math.Min(1, Brightness + Increment));

        public void IncrementContrast(float Increment) => Contrast = Math.Max(0, Math.Min(1, Contrast + Increment));

        internal void CopyTo(PictureFormatImpl other)
        {
            other._cropLeft = _cropLeft;
            other._cropTop = _cropTop;
            other._cropRight = _cropRight;
            other._cropBottom = _cropBottom;
            other.Brightness = Brightness;
            other.Contrast = Contrast;
            other.TransparencyColor = TransparencyColor;
            other.TransparentBackground = TransparentBackground;
            _crop.CopyTo(other._crop);
        }
    }

    /// <summary>
    /// The crop of a picture: the shape (the visible frame) and the picture inside it, placed
    /// relative to the frame's centre as in PowerPoint.
    /// </summary>
    public class CropImpl : Crop
    {
        private readonly PictureFormatImpl _owner;
        private float? _pictureWidth, _pictureHeight;

        internal CropImpl(PictureFormatImpl owner)
        {
            _owner = owner;
        }

        internal void Reset()
        {
            _pictureWidth = _pictureHeight = null;
            PictureOffsetX = PictureOffsetY = 0;
        }

        public float PictureOffsetX { get; set; }

        public float PictureOffsetY { get; set; }

        public float PictureWidth
        {
            get => _pictureWidth ?? _owner.Shape.Width;
            set => _pictureWidth = value;
        }

        public float PictureHeight
        {
            get => _pictureHeight ?? _owner.Shape.Height;
            set => _pictureHeight = value;
        }

        public float ShapeLeft
        {
            get => _owner.Shape.Left;
            set => _owner.Shape.Left = value;
        }

        public float ShapeTop
        {
            get => _owner.Shape.Top;
            set => _owner.Shape.Top = value;
        }

        public float ShapeWidth
        {
            get => _owner.Shape.Width;
            set
            {
                _pictureWidth = PictureWidth;
                _owner.Shape.Width = value;
            }
        }

        public float ShapeHeight
        {
            get => _owner.Shape.Height;
            set
            {
                _pictureHeight = PictureHeight;
                _owner.Shape.Height = value;
            }
        }

        internal void CopyTo(CropImpl other)
        {
            other._pictureWidth = _pictureWidth;
            other._pictureHeight = _pictureHeight;
            other.PictureOffsetX = PictureOffsetX;
            other.PictureOffsetY = PictureOffsetY;
        }
    }

    public class ShadowFormatImpl : ShadowFormat
    {
        public MsoTriState Visible { get; set; } = MsoTriState.msoFalse;

        public ColorFormat ForeColor { get; } = new ColorFormatImpl();

        public float OffsetX { get; set; }

        public float OffsetY { get; set; }

        public float Transparency { get; set; }

        public float Size { get; set; } = 100;

        public float Blur { get; set; }
    }

    public class TextEffectFormatImpl : TextEffectFormat
    {
        public MsoPresetTextEffectShape PresetShape { get; set; } = MsoPresetTextEffectShape.msoTextEffectShapePlainText;

        public string Text { get; set; } = string.Empty;

        public string FontName { get; set; } = string.Empty;

        public float FontSize { get; set; } = 18;
    }

    /// <summary>
    /// The nodes of a shape, in slide points. An AutoShape's are those of its outline; editing them
    /// makes it a freeform, as in PowerPoint.
    /// </summary>
    public class ShapeNodesImpl : ShapeNodes
    {
        private readonly ShapeImpl _shape;
        internal readonly List<ShapeNodeImpl> List = new List<ShapeNodeImpl>();

        internal ShapeNodesImpl(ShapeImpl shape)
        {
            _shape = shape;
        }

        private List<ShapeNodeImpl> Current => List.Count == 0 && _shape.ShapeType == MsoShapeType.msoAutoShape ? Outline.AutoShapeNodes(_shape) : List;

        public int Count => Current.Count;

        public ShapeNode Item(object Index) => Microsoft.Office.Interop.PowerPoint.InMemory.Index.One(Current, Index, n => null, "ShapeNodes.Item");

        private void Edit()
        {
            if (List.Count == 0 && _shape.ShapeType == MsoShapeType.msoAutoShape)
            {
                List.AddRange(Outline.AutoShapeNodes(_shape));
                _shape.ShapeType = MsoShapeType.msoFreeform;
                _shape.AutoShape = MsoAutoShapeType.msoShapeNotPrimitive;
                _shape.AdjustmentsImpl.Values.Clear();
            }
        }

        /// <summary>Moves the nodes with their shape, and scales them about its top-left corner.</summary>
        internal void Transform(float left, float top, float dx, float dy, float sx, float sy)
        {
            foreach (var points in List.Select(n => n.Xy))
            {
                for (var i = 0; i < points.GetLength(0); i++)
                {
                    points[i, 0] = left + (points[i, 0] - left) * sx + dx;
                    points[i, 1] = top + (points[i, 1] - top) * sy + dy;
                }
            }
        }

        public void Insert(int Index, MsoSegmentType SegmentType, MsoEditingType EditingType, float X1, float Y1, float X2 = 0, float Y2 = 0, float X3 = 0, float Y3 = 0)
        {
            Edit();
            if (Index < 0 || Index > List.Count)
            {
                throw Errors.Range("ShapeNodes.Insert", Index);
            }
            var points = EditingType == MsoEditingType.msoEditingCorner && SegmentType == MsoSegmentType.msoSegmentCurve
                ? new[,] { { X1, Y1 }, { X2, Y2 }, { X3, Y3 } }
                : new[,] { { X1, Y1 } };
            List.Insert(Index, new ShapeNodeImpl(EditingType, SegmentType, points));
        }

        public void Delete(int Index)
        {
            Edit();
            List.Remove((ShapeNodeImpl)Item(Index));
        }

        public IEnumerator GetEnumerator() => Current.ToList().GetEnumerator();
    }

    public class ShapeNodeImpl : ShapeNode
    {
        internal ShapeNodeImpl(MsoEditingType editing, MsoSegmentType segment, float[,] points)
        {
            EditingType = editing;
            SegmentType = segment;
            Points = points;
        }

        public MsoEditingType EditingType { get; }

        public MsoSegmentType SegmentType { get; }

        public object Points { get; }

        internal float[,] Xy => (float[,])Points;

        internal ShapeNodeImpl Copy() => new ShapeNodeImpl(EditingType, SegmentType, (float[,])Xy.Clone());
    }

    /// <summary>The old-style animation settings; TimeLine is read by reflection in this tree.</summary>
    public class AnimationSettingsImpl : AnimationSettings
    {
        private readonly ShapeImpl _shape;

        internal AnimationSettingsImpl(ShapeImpl shape)
        {
            _shape = shape;
        }

        public MsoTriState Animate
        {
            get => TimeLineOf()?.Main.Effects.Any(e => e.ShapeImpl == _shape) == true ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            // Setting Animate does nothing in this stub, unlike PowerPoint, where it turns the
            // shape's animation on or off; the getter only reports whether the slide's main
            // sequence has an effect for this shape.
            set
            {
            }
        }

        public int AnimationOrder
        {
            get
            {
                var effects = TimeLineOf()?.Main.Effects;
                return effects == null ? 0 : effects.FindIndex(e => e.ShapeImpl == _shape) + 1;
            }
            // Setting AnimationOrder does nothing in this stub, unlike PowerPoint, where it moves
            // the shape's animation to that place in the order.
            set
            {
            }
        }

        public PpEntryEffect EntryEffect { get; set; } = PpEntryEffect.ppEffectNone;

        public TimeLine TimeLine => TimeLineOf();

        private TimeLineImpl TimeLineOf() => _shape.Slide?.TimeLineImpl;
    }

    /// <summary>The adjustment values of an AutoShape (the yellow handles).</summary>
    public class AdjustmentsImpl : Adjustments
    {
        internal readonly List<float> Values = new List<float>();

        public int Count => Values.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public float this[int Index]
        {
            get => Values[Check(Index)];
            set => Values[Check(Index)] = value;
        }

        private int Check(int index)
        {
            if (index < 1 || index > Values.Count)
            {
                throw Errors.Range("Adjustments.Item", index);
            }
            return index - 1;
        }
    }

    public class ThreeDFormatImpl : ThreeDFormat
    {
        public MsoTriState Visible { get; set; } = MsoTriState.msoFalse;

        public float Depth { get; set; }

        public float ContourWidth { get; set; }

        public float BevelTopInset { get; set; }

        public float BevelTopDepth { get; set; }

        public float BevelBottomInset { get; set; }

        public float BevelBottomDepth { get; set; }

        public float RotationX { get; set; }

        public float RotationY { get; set; }

        public float RotationZ { get; set; }

        public float FieldOfView { get; set; }

        public float LightAngle { get; set; }

        public float Z { get; set; }

        public ColorFormat ExtrusionColor { get; } = new ColorFormatImpl();

        public ColorFormat ContourColor { get; } = new ColorFormatImpl();
    }

    public class GlowFormatImpl : GlowFormat
    {
        public float Radius { get; set; }

        public float Transparency { get; set; }

        public ColorFormat Color { get; } = new ColorFormatImpl();
    }

    public class SoftEdgeFormatImpl : SoftEdgeFormat
    {
        public MsoSoftEdgeType Type { get; set; } = MsoSoftEdgeType.msoSoftEdgeTypeNone;

        public float Radius { get; set; }
    }

    public class ReflectionFormatImpl : ReflectionFormat
    {
        public MsoReflectionType Type { get; set; } = MsoReflectionType.msoReflectionTypeNone;

        public float Transparency { get; set; }

        public float Size { get; set; }

        public float Offset { get; set; }

        public float Blur { get; set; }
    }

    public class ConnectorFormatImpl : ConnectorFormat
    {
        public MsoConnectorType Type { get; set; } = MsoConnectorType.msoConnectorStraight;

        /// <summary>
        /// Both ends always read as not connected in this stub, unlike PowerPoint, which reports
        /// whether each end of the connector is attached to a shape.
        /// </summary>
        public MsoTriState BeginConnected => MsoTriState.msoFalse;

        public MsoTriState EndConnected => MsoTriState.msoFalse;
    }
}
