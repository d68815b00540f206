/*
 * Stores a diagram's properties and bindings as compressed JSON in the alternative text of a
 * PowerPoint group shape, and replays property changes onto the group's items. FromShape reads
 * that text through TryGetConfig and deserializes it. If that fails, it converts an older
 * BindingGroups layout and rewrites the alt text in the current form. Bind attaches to a group
 * shape and subscribes to each property's PropertyChanged; each change then runs the bindings that
 * list the changed property against the group's current items. Save writes the serialized config
 * back, and Unbind, also called from the finalizer, detaches the handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Data;
using Microsoft.Office.Interop.PowerPoint;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using garriTra.Plugins.SmartDiagram.Shared;
using garriTra.Helpers;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.TextHelper;
using garriTra.Models;
using garriTra.Models.OfficeColor;
using MvvmCross;
using MvvmCross.Logging;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using MsoShapeType = Microsoft.Office.Core.MsoShapeType;

namespace garriTra.Plugins.Libraries.Models.SmartDiagram
{
    [DataContract]
    public class SmartDiagramModel : ISmartDiagramModel
    {
        /// <summary>
        /// PreserveReferencesHandling keeps a property that is shared by Properties and a binding
        /// as one instance after a round trip; PropertyChanged relies on this when it matches
        /// bindings whose Properties contain the sender. TypeNameHandling writes $type for each
        /// object so interface-typed members come back as concrete classes, resolved through
        /// SmartDiagramSerializationBinder. Replace makes Json.NET build new objects instead of
        /// filling existing ones.
        /// </summary>
        private static readonly JsonSerializerSettings SerializerSettings = new JsonSerializerSettings()
        {
            PreserveReferencesHandling = PreserveReferencesHandling.Objects,
            TypeNameHandling = TypeNameHandling.Objects,
            SerializationBinder = new SmartDiagramSerializationBinder(typeof(SmartDiagramModel)),
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        private Shape _shape;

        private readonly ObservableCollection<IProperty> _properties;
        private readonly ObservableCollection<IBinding> _bindings;

        /// <summary>
        /// Used by Json.NET when deserializing and by FromObsoletedConfig. Both collections are
        /// kept as given, not copied.
        /// </summary>
        [JsonConstructor]
        public SmartDiagramModel(ObservableCollection<IProperty> properties, ObservableCollection<IBinding> bindings)
        {
            _properties = properties;
            _bindings = bindings;

            // Groups the default WPF view of Properties by IProperty.Group, so controls bound to
            // the collection show grouped properties. The default view is shared per collection,
            // so it is cleared first to avoid stacking group descriptions.
            var view = CollectionViewSource.GetDefaultView(Properties);
            view.GroupDescriptions.Clear();
            view.GroupDescriptions.Add(new PropertyGroupDescription (nameof(IProperty.Group)));
        }

        internal Shape Shape => _shape;

        [DataMember] public ObservableCollection<IProperty> Properties => _properties;

        [DataMember] public ObservableCollection<IBinding> Bindings => _bindings;

        public void Bind(Shape shape)
        {
            // Only group shapes are accepted, because bindings work on GroupItems. Binding the
            // same shape again returns before touching the handlers.
            if (shape.Type != MsoShapeType.msoGroup) { return; }
            if (_shape == shape) { return; }

            _shape = shape;

            if (Properties == null) { return; }
            foreach (var property in Properties)
            {
                // Removing the handler before adding it keeps one subscription per property, even
                // when Bind is called for a new shape without Unbind in between.
                property.PropertyChanged -= PropertyChanged;
                property.PropertyChanged += PropertyChanged;
            }
        }

        public void Unbind()
        {
            _shape = null;
            if (Properties == null) { return; }
            foreach (var property in Properties)
            {
                property.PropertyChanged -= PropertyChanged;
            }
        }

        public void Save()
        {
            try
            {
                // Returns silently when no shape is bound or the shape yields no Application.
                if (_shape == null) { return; }
                var app = _shape.Application as Application;
                if (app == null) { return; }

                var config = ToConfig();

                // Skipping an unchanged config avoids an extra undo entry and a needless alt text
                // rewrite.
                if (AltTextHelper.GetAlternativeText(_shape) == config) { return; }

                UndoHelper.NewUndoEntry(app);
                DocumentWindowHelper.TryActiveWindow(app);
                AltTextHelper.SetAlternativeText(_shape, config);
            }
            catch (Exception e)
            {
                // Failures are logged through the MvvmCross log and not rethrown, so callers
                // cannot tell a failed save from a skipped one.
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(e, "fail to save smart diagram config");
            }
        }

        public static SmartDiagramModel FromShape(Shape shape)
        {
            // Returns null for non-group shapes, empty alt text, text that fails to decompress, or
            // text with neither marker.
            if (!TryGetConfig(shape, out var config)) { return null; }

            try 
            { 
                return JsonConvert.DeserializeObject<SmartDiagramModel>(config, SerializerSettings); 
            }
            catch (Exception ex)
            {
                // Backward compatibility
                try
                {
                    // When the current format fails, the text is read as the older BindingGroups
                    // layout. On success the alt text is rewritten in the current format, so later
                    // reads find that form.
                    var binding = FromObsoletedConfig(config);
                    AltTextHelper.SetAlternativeText(shape, binding.ToConfig());

                    return binding;
                }
                catch (Exception)
                {
                    // If conversion also fails, the original deserialization exception is logged
                    // under both messages and null is returned.
                    Mvx.IoCProvider.Resolve<IMvxLog>().Error(ex, "fail to deserialize smart diagram obsoleted config");
                }

                Mvx.IoCProvider.Resolve<IMvxLog>().Error(ex, "fail to deserialize smart diagram model");
            }

            return null;
        }

        ~SmartDiagramModel()
        {
            Unbind();
        }

        private void PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // GroupItems is read on every change, so items added to or removed from the group are
            // picked up. Bind sets _shape before any handler is attached.
            var shapes = _shape.GroupItems.OfType<Shape>().ToList();
            // Only bindings deriving from Binding are considered. One change can run several
            // bindings; for example, a value property shared by text, adjustment and position
            // bindings updates all three.
            foreach (var binding in Bindings.OfType<Binding>().Where(binding => binding.Properties.Contains<object>(sender)))
            {
                binding.Apply(shapes);
            }
        }

        public static bool TryGetConfig(Shape shape, out string config)
        {
            config = null;
            // A null shape fails here too, because shape?.Type is then null.
            if (shape?.Type != MsoShapeType.msoGroup) { return false; }

            var altText = AltTextHelper.GetAlternativeText(shape);
            if (string.IsNullOrWhiteSpace(altText)) { return false; }

            try
            {
                var value = CompressorHelper.DecompressString(altText);
                // The decompressed text is accepted if it contains either marker string. Any
                // exception from decompression means the alt text is not treated as a config.
                var success = value.Contains(nameof(SmartDiagramModel)) || value.Contains("SmartDiagramItem");
                if (success) { config = value; }
                return success;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// ToConfig gives the compressed form that is stored in alt text, and ToString gives the
        /// same JSON uncompressed.
        /// </summary>
        public string ToConfig()
        {
            return CompressorHelper.CompressString(ToString());
        }
        
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this, SerializerSettings);
        } 


        #region Compatibility

        /// <summary>
        /// Each BindingGroups entry yields properties named by its Index, plus the bindings of its
        /// BindingItems, which use only properties created for that same group. A missing key or
        /// mistyped value throws, and FromShape catches it.
        /// </summary>
        private static SmartDiagramModel FromObsoletedConfig(string config)
        {
            var bindingGroups = (JArray)JToken.Parse(config)["BindingGroups"];
            var properties = new List<IProperty>();
            var bindings = new List<IBinding>();

            foreach (var bindingGroup in bindingGroups)
            {
                // The integer Index becomes the identifier string shared by every property of the
                // group; for example, Index 2 gives "2".
                var index = ((int) bindingGroup["Index"]).ToString();
                var identifier = (string)bindingGroup["Type"];
                var initialValue = bindingGroup["InitialValue"];
                var bindingItems = (JArray)bindingGroup["BindingItems"];

                ColorProperty colorProperty = null;
                ColorProperty colorProperty1 = null;
                ColorProperty colorProperty2 = null;
                ValueProperty valueProperty = null;
                StringProperty stringProperty = null;
                IconProperty iconProperty = null;
                BooleanProperty booleanProperty = null;

                // The group's Type decides which properties exist. An unknown Type creates none
                // and leaves all the locals null.
                switch (identifier)
                {
                    case "ColorValue":
                        var color = initialValue["PrimaryColor"]["Value"];
                        var color1 = initialValue["SecondaryColor"]["Value"];
                        var value = initialValue["Value"];

                        colorProperty1 = CreateColorProperty(index, color);
                        colorProperty2 = CreateColorProperty(index, color1);
                        // The single-color slot aliases the primary color, so a plain color item
                        // inside a ColorValue group follows PrimaryColor.
                        colorProperty = colorProperty1;
                        valueProperty = CreateValueProperty(index, value);

                        // Value-carrying groups also get a text property starting at "0%" and a
                        // boolean starting true, which feed the text and visibility bindings
                        // below.
                        stringProperty = CreateStringProperty(index);
                        booleanProperty = CreateBooleanProperty(index);

                        properties.Add(valueProperty);
                        properties.Add(colorProperty1);
                        properties.Add(colorProperty2);
                        properties.Add(stringProperty);
                        properties.Add(booleanProperty);
                        break;
                    case "Color":
                        var initialColor = initialValue["Value"];
                        colorProperty = CreateColorProperty(index, initialColor);

                        properties.Add(colorProperty);
                        break;
                    case "Value":
                        var initialValue1 = initialValue;
                        valueProperty = CreateValueProperty(index, initialValue1);
                        stringProperty = CreateStringProperty(index);
                        booleanProperty = CreateBooleanProperty(index);

                        properties.Add(valueProperty);
                        properties.Add(stringProperty);
                        properties.Add(booleanProperty);
                        break;
                    case "Icon":
                        iconProperty = CreateIconProperty(index);

                        properties.Add(iconProperty);
                        break;
                }

                foreach (var bindingItem in bindingItems)
                {
                    IBinding binding = null;
                    // Every item must carry BindingShapeNames, even for the position types, which
                    // use ValueShapeName and RelativeShapeName instead.
                    var shapeNames = bindingItem["BindingShapeNames"].ToObject<List<string>>();
                    var bindingParameter = bindingItem["BindingParameter"];
                    // The item's $type string selects the binding type, matched exactly as it
                    // appears in the stored data.
                    var bindingType = (string) bindingItem["$type"];
                    switch (bindingType)
                    {
                        case "BindingItemWithColorGroup":
                            // The gradient is driven by the value property and both colors, passed
                            // in that order.
                            binding = new GradientBinding(
                                new GradientParameters(
                                    shapeNames,
                                    bindingParameter["Type"].ToObject<ColorFormatKind>(),
                                    (double)bindingParameter["Angle"]
                                ),
                                valueProperty, colorProperty1, colorProperty2
                            );
                            break;
                        case "BindingItemWithColor":
                            binding = new ColorBinding(
                                new ColorParameters(
                                    shapeNames,
                                    bindingParameter["Type"].ToObject<ColorFormatKind>(),
                                    (int)bindingParameter["OffsetAccentColor"],
                                    (double)bindingParameter["OffsetBrightness"], 0),
                                colorProperty
                            );
                            break;
                        case "BindingItemWithText":
                            binding = new TextBinding(
                                new ShapesParameters(shapeNames),
                                valueProperty, stringProperty
                            );
                            // A text item produces two bindings over the same shapes: text driven
                            // by the value and string properties, and visibility driven by the
                            // boolean property.
                            var visibilityBinding = new VisibilityBinding(
                                new ShapesParameters(shapeNames),
                                booleanProperty
                            );
                            bindings.Add(visibilityBinding);
                            break;
                        case "BindingItemWithIcon":
                            binding = new IconBinding(
                                new ShapesParameters(shapeNames),
                                iconProperty
                            );
                            break;
                        case "BindingItemWithAdjustment":
                            binding = new AdjustmentBinding(
                                new AdjustmentParameters(
                                    shapeNames,
                                    (int)bindingParameter["Index"],
                                    (double)bindingParameter["MinimumValue"],
                                    (double)bindingParameter["MaximumValue"]
                                ),
                                valueProperty
                            );
                            break;
                        case "BindingItemWithPostion":
                            binding = new PositionBinding(
                                new PositionParameters(
                                    (string)bindingParameter["ValueShapeName"],
                                    (string) bindingParameter["RelativeShapeName"],
                                    bindingParameter["HorizontalAlignment"].ToObject<HorizontalAlignmentKind>(),
                                    bindingParameter["VerticalAlignment"].ToObject<VerticalAlignmentKind>(),
                                    (bool) bindingParameter["KeepMinimumSize"] 
                                ),
                                valueProperty
                            );
                            break;
                        case "BindingItemWithRelativePostion":
                            binding = new RelativePositionBinding(
                                new RelativePositionParameters(
                                    (string)bindingParameter["ValueShapeName"],
                                    (string)bindingParameter["RelativeShapeName"],
                                    (double)bindingParameter["OffsetX"],
                                    (double)bindingParameter["OffsetY"],
                                    (double)bindingParameter["OffsetXPercentByRelativeShape"],
                                    (double)bindingParameter["OffsetYPercentByRelativeShape"],
                                    (double)bindingParameter["OffsetXPercentByValueShape"],
                                    (double)bindingParameter["OffsetYPercentByValueShape"]
                                ),
                                valueProperty
                            );
                            break;
                    }

                    // Item types that match no case leave binding null and add nothing.
                    if (binding == null) { continue; }
                    bindings.Add(binding);
                }
            }

            return new SmartDiagramModel(
                new ObservableCollection<IProperty>(properties),
                new ObservableCollection<IBinding>(bindings)
            );
        }

        internal static OfficeColor FromObsoletedOfficeColorObject(JToken color)
        {
            var colorConverter = new System.Windows.Media.BrushConverter();
            // Brush holds a color string parsed by WPF's BrushConverter, and the cast expects a
            // SolidColorBrush.
            var brush = (System.Windows.Media.SolidColorBrush)colorConverter.ConvertFromString((string)color["Brush"]);

            // Theme colors keep the theme index, brightness, tint and parsed brush. Recent colors
            // keep only the Rgb integer, and any other $type gives null.
            switch ((string)color["$type"])
            {
                case "OfficeThemeColor":
                    var objectThemeColor = color["ObjectThemeColor"].ToObject<Microsoft.Office.Core.MsoThemeColorSchemeIndex>();
                    return new OfficeThemeColor(
                        objectThemeColor, (double)color["Brightness"], (double)color["TintAndShade"], brush);
                case "OfficeRecentColor":
                    return new OfficeRecentColor((int)color["Rgb"]);
            }

            return null;
        }

        internal static ColorProperty CreateColorProperty(string identifier, JToken bindingInitialValue)
        {
            return new ColorProperty(identifier, FromObsoletedOfficeColorObject(bindingInitialValue));
        }

        internal static ValueProperty CreateValueProperty(string identifier, JToken bindingInitialValue)
        {
            // Takes the current value and its minimum and maximum from the old initial value
            // object.
            return new ValueProperty(
                identifier,
                (double)bindingInitialValue["Value"],
                (double)bindingInitialValue["MinimumValue"],
                (double)bindingInitialValue["MaximumValue"],
                true, 0
            );
        }

        internal static StringProperty CreateStringProperty(string identifier)
        {
            return new StringProperty(identifier, "0%");
        }

        internal static BooleanProperty CreateBooleanProperty(string identifier)
        {
            return new BooleanProperty(identifier, true);
        } 

        internal static IconProperty CreateIconProperty(string identifier)
        {
            // Converted icon groups start with an empty icon string.
            return new IconProperty(identifier, string.Empty);
        }

        #endregion
    }
}
