/*
 * Wraps PowerPoint and Office Core interop objects in models for a feature that maps the colors
 * used on shapes onto theme colors. Fill and line formats wrap their back and fore colors in
 * ColorFormat objects when constructed. ShapeModel records a shape with its parent, and
 * ColorFormatModel links one color to its kind and shape. ExistColorTile groups those color models
 * and keeps a distinct display set, while ThemeColorTile sorts a theme color into base, accent or
 * hyperlink. ParsedColorTile.Apply writes a chosen theme color onto the underlying COM color
 * object by property name, and Undo writes back the values read from its ColorFormat.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using ColorSpaces.Converters;
using garriTra.Helpers.ComHelper;
using garriTra.Models;
using garriTra.Models.OfficeColor;
using MoreLinq.Extensions;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;
using Microsoft.Office.Core;
using PowerPointInterop = Microsoft.Office.Interop.PowerPoint;
using OfficeInterop = Microsoft.Office.Core;

namespace garriTra.Plugins.UniformColor.Models
{
    /// <summary>
    /// Fill Format
    /// </summary>
    public class FillFormat
    {
        private readonly ColorFormat backColor;
        private readonly ColorFormat foreColor;
        private readonly GradientStops gradientStops;
        private readonly MsoTriState visible;
        private readonly MsoFillType type;

        /// <summary>
        /// Reads every member once, here in the constructor; the getters below only return these
        /// stored fields.
        /// </summary>
        public FillFormat(PowerPointInterop.FillFormat fillFormat)
        {
            backColor = new ColorFormat(fillFormat.BackColor);
            foreColor = new ColorFormat(fillFormat.ForeColor);
            // Gradient stops are stored as the interop object returned, not wrapped like the two
            // colors.
            gradientStops = fillFormat.GradientStops;
            visible = fillFormat.Visible;
            type = fillFormat.Type;
        }

        /// <summary>
        /// Same mapping as the PowerPoint overload, for the Office Core fill format interface.
        /// </summary>
        public FillFormat(OfficeInterop.FillFormat fillFormat)
        {
            backColor = new ColorFormat(fillFormat.BackColor);
            foreColor = new ColorFormat(fillFormat.ForeColor);
            gradientStops = fillFormat.GradientStops;
            visible = fillFormat.Visible;
            type = fillFormat.Type;
        }

        public ColorFormat BackColor => backColor;

        public ColorFormat ForeColor => foreColor;

        public GradientStops GradientStops => gradientStops;

        public MsoTriState Visible => visible;

        public MsoFillType Type => type;
    }

    /// <summary>
    /// Line Format
    /// </summary>
    public class LineFormat
    {
        /// <summary>
        /// Typed as object because it holds either of two unrelated interop interfaces; callers
        /// must cast to the one they expect.
        /// </summary>
        private readonly object instance;
        private readonly ColorFormat backColor;
        private readonly ColorFormat foreColor;
        private readonly MsoTriState visible; 

        public LineFormat(PowerPointInterop.LineFormat lineFormat)
        {
            instance = lineFormat;
            backColor = new ColorFormat(lineFormat.BackColor);
            foreColor = new ColorFormat(lineFormat.ForeColor);
            visible = lineFormat.Visible;
        }

        public LineFormat(OfficeInterop.LineFormat lineFormat)
        {
            instance = lineFormat;
            backColor = new ColorFormat(lineFormat.BackColor);
            foreColor = new ColorFormat(lineFormat.ForeColor);
            visible = lineFormat.Visible;
        }

        public object Instance => instance;

        public ColorFormat BackColor => backColor;

        public ColorFormat ForeColor => foreColor;

        public MsoTriState Visible => visible;
    }

    public class ShapeModel
    {
        private readonly PowerPointInterop.Shape instance;
        private readonly string instanceName;
        private readonly object parent;
        private readonly string parentName;

        /// <summary>
        /// The shape name is read once here, so InstanceName stays as it was at construction even
        /// if the shape is renamed later.
        /// </summary>
        public ShapeModel(PowerPointInterop.Shape instance, object parent, string parentName)
        {
            this.instance = instance;

            instanceName = instance.Name;
            this.parent = parent;
            this.parentName = parentName;
        }

        /// <summary>
        /// Shape Instance
        /// </summary>
        public PowerPointInterop.Shape Instance => instance;

        /// <summary>
        /// Shape Name
        /// </summary>
        public string InstanceName => instanceName;

        /// <summary>
        /// Parent
        /// </summary>
        public object Parent => parent;

        /// <summary>
        /// Parent Name
        /// </summary>
        public string ParentName => parentName;
    }

    /// <summary>
    /// Pairs one color with its ColorKind and owning shape; none of the three can change after
    /// construction.
    /// </summary>
    public class ColorFormatModel : MvxViewModel
    {
        private readonly ColorFormat value;
        private readonly ColorKind kind;
        private readonly ShapeModel shape;

        public ColorFormatModel(ColorFormat value, ColorKind kind, ShapeModel shape)
        {
            this.value = value;

            this.kind = kind;
            this.shape = shape;
        }

        public ColorFormat Value => value;

        public ColorKind Kind => kind;

        public ShapeModel Shape => shape;
    }

    /// <summary>
    /// Adds a selectable target theme color to a parsed color, and can write that target to the
    /// document or undo it.
    /// </summary>
    public class ParsedColorTile : ColorFormatModel
    {
        private ThemeColorTile targetColor;

        public ParsedColorTile(ColorFormat value, ColorKind kind, ShapeModel shape) : base(value, kind, shape)
        {
        }

        public ThemeColorTile TargetColor
        {
            get => targetColor;
            set => SetProperty(ref targetColor, value);
        }

        /// <summary>
        /// TargetColor is set before the null check, so passing null clears the selection without
        /// touching the document.
        /// </summary>
        public void Apply(ThemeColorTile targetColorTile)
        {
            TargetColor = targetColorTile;
            if (targetColorTile == null) return;

            var instance = Value.Instance;
            var colorFormat = Value;
            // Set by property name through InvokeHelper because the instance can be either interop
            // color type.
            InvokeHelper.InvokeSetProperty(instance, "ObjectThemeColor", targetColorTile.OfficeThemeColor.ObjectThemeColor);

            // Only scheme colors get Brightness and TintAndShade written back from Value after the
            // theme color changes. For RGB colors these two properties are not written here.
            if (colorFormat.Type == MsoColorType.msoColorTypeScheme) 
            {
                InvokeHelper.InvokeSetProperty(instance, "Brightness", Value.Brightness);
                InvokeHelper.InvokeSetProperty(instance, "TintAndShade", Value.TintAndShade);
            }
        }

        /// <summary>
        /// Clears the target first, then restores by Value.Type: an RGB color gets only its Rgb
        /// back, and every other type gets theme color, brightness and tint.
        /// </summary>
        public void Undo()
        {
            TargetColor = null;
            var instance = Value.Instance;
            if (Value.Type == MsoColorType.msoColorTypeRGB)
            {
                InvokeHelper.InvokeSetProperty(instance, "Rgb", Value.Rgb);
            }
            else
            {
                InvokeHelper.InvokeSetProperty(instance, "ObjectThemeColor", Value.ObjectThemeColor);
                InvokeHelper.InvokeSetProperty(instance, "Brightness", Value.Brightness);
                InvokeHelper.InvokeSetProperty(instance, "TintAndShade", Value.TintAndShade);
            }
        }
    }

    /// <summary>
    /// Holds a ColorKind with a selection flag that raises change notifications through
    /// SetProperty.
    /// </summary>
    public class ColorKindSelector : MvxNotifyPropertyChanged
    {
        private bool isSelected;
        private readonly ColorKind Kind;

        public ColorKindSelector(ColorKind kind)
        {
            Kind = kind;
        }

        public ColorKind Value => Kind;

        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }
    }

    /// <summary>
    /// Carries a collection of theme color tiles together with a string tag; neither reference can
    /// be replaced after construction.
    /// </summary>
    public class UniformColorParameter
    {
        private readonly ObservableCollection<ThemeColorTile> themeColorTiles;
        private readonly string messageTag;

        public UniformColorParameter(ObservableCollection<ThemeColorTile> themeColorTiles, string messageTag)
        {
            this.themeColorTiles = themeColorTiles;
            this.messageTag = messageTag;
        }

        /// <summary>
        /// ThemeColor
        /// </summary>
        public ObservableCollection<ThemeColorTile> ThemeColorTiles => themeColorTiles;

        /// <summary>
        /// Message Tag
        /// </summary>
        public string MessageTag => messageTag;
    }

    /// <summary>
    /// UniformColor Message
    /// </summary>
    public class UniformColorMessage : MvxMessage
    {
        /// <summary>
        /// Keeps the list reference it was given, so changes the sender makes to that list later
        /// are seen through ExistColorTiles.
        /// </summary>
        private readonly List<ExistColorTile> existColorTiles;

        public UniformColorMessage(object sender, List<ExistColorTile> existColorTiles) : base(sender)
        {
            this.existColorTiles = existColorTiles;
        }

        /// <summary>
        /// Color Tiles
        /// </summary>
        public List<ExistColorTile> ExistColorTiles => existColorTiles;
    }

    /// <summary>
    /// Color Tile
    /// </summary>
    public abstract class ColorTile : MvxViewModel
    {
        /// <summary>
        /// Shared selection flag for both tile kinds; SetProperty raises a change notification only
        /// when the value differs.
        /// </summary>
        private bool isSelected;

        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }

        protected ColorTile()
        { }
    }

    /// <summary>
    /// Exist Color Tile
    /// </summary>
    public class ExistColorTile : ColorTile
    {
        private ThemeColorTile targetColor;
        private readonly ObservableCollection<ColorFormatModel> colorFormats;
        private readonly ObservableCollection<ColorFormatModel> displayColorFormats;
        private readonly ColorFormatModel currentColor;
        private readonly bool isThemeColor;

        /// <summary>
        /// Copies the input into ColorFormats, then builds a shorter list for display.
        /// </summary>
        public ExistColorTile(IEnumerable<ColorFormatModel> colorFormats)
        {
            this.colorFormats = new ObservableCollection<ColorFormatModel>(colorFormats);
            // Deduplicates by Kind plus a key string: scheme colors are keyed by theme color and
            // all other types by RGB. MoreLinq's DistinctBy keeps the first item with each key.
            // For example, two fills using the same theme color at different brightness become one
            // entry, but the same RGB under two different kinds gives two entries.
            displayColorFormats = new ObservableCollection<ColorFormatModel>(ColorFormats.DistinctBy(model => new
            {
                model.Kind,
                Type = model.Value.Type == MsoColorType.msoColorTypeScheme ?
                    $"{MsoColorType.msoColorTypeScheme}-{model.Value.ObjectThemeColor}" :
                    $"{MsoColorType.msoColorTypeRGB}-{model.Value.Rgb}",

            }));

            // Null when the input is empty. In that case the null-conditional comparison below
            // yields false, so IsThemeColor is false.
            currentColor = DisplayColorFormats.FirstOrDefault();
            isThemeColor = (CurrentColor?.Value.Type == MsoColorType.msoColorTypeScheme);
        }

        public ThemeColorTile TargetColor
        {
            get => targetColor;
            set => SetProperty(ref targetColor, value);
        }

        public ObservableCollection<ColorFormatModel> ColorFormats => colorFormats;

        public ObservableCollection<ColorFormatModel> DisplayColorFormats => displayColorFormats;

        public ColorFormatModel CurrentColor => currentColor;

        public bool IsThemeColor =>isThemeColor;
    }

    /// <summary>
    /// Theme Color Tile
    /// </summary>
    public class ThemeColorTile : ColorTile
    {
        /// <summary>
        /// Mutable and notifying, but Kind is worked out only once in the constructor, so assigning
        /// a new OfficeThemeColor does not change Kind.
        /// </summary>
        private OfficeThemeColor officeThemeColor;
        private readonly OfficeThemeKind kind;
        private readonly List<ExistColorTile> existColorTiles;

        public ThemeColorTile(OfficeThemeColor officeThemeColor)
        {
            this.officeThemeColor = officeThemeColor;

            // Sorted by the integer value of the theme color: below 5 is Base, 5 to 10 is Accent,
            // and 11 or more is Hyperlink. For example, value 7 fails the first test and passes
            // the second, so it is Accent.
            var colorValue = (int)officeThemeColor.ObjectThemeColor;
            if (colorValue < 5)
            {
                kind = OfficeThemeKind.Base;
            }
            else if (colorValue < 11)
            {
                kind = OfficeThemeKind.Accent;
            }
            else
            {
                kind = OfficeThemeKind.Hyperlink;
            }

            // Starts empty; nothing in this class adds to it, so other code must fill it.
            existColorTiles = new List<ExistColorTile>();
        }

        public OfficeThemeKind Kind => kind;

        /// <summary>
        /// Office ThemeColor Instance
        /// </summary>
        public OfficeThemeColor OfficeThemeColor
        {
            get => officeThemeColor;
            set => SetProperty(ref officeThemeColor, value);
        }

        /// <summary>
        /// Existing colors mapped to this theme color
        /// </summary>
        public List<ExistColorTile> ExistColorTiles => existColorTiles;
    }
}
