/*
 * Holds a diagram's editable properties and the bindings that carry their values onto the child
 * shapes of a PowerPoint group, and stores the whole model on that group as an encoded JSON
 * string. FromShape checks and decodes that string through TryGetConfig and deserializes it with
 * type names and object references kept. If that fails, it rebuilds the model from an older layout
 * in DeserializeFallback and writes the converted config back to the shape. Bind subscribes to
 * each property so that a change re-applies every binding that lists that property, and Unbind
 * removes those subscriptions. Save serializes the model again and writes it only when the encoded
 * text has changed.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using garriTra.Plugins.Libraries.Helpers;

namespace garriTra.Plugins.Libraries.Models
{
    [DataContract]
    public class SmartDiagramModel
    {
        /// <summary>
        /// Built once in the static constructor and used for both reading and writing, so the type
        /// names and $id/$ref markers written by ToString are the ones FromShape expects.
        /// </summary>
        private static readonly JsonSerializerSettings serializerSettings;

        /// <summary>
        /// The group this model is bound to, set only by Bind; while it is null, Save returns early
        /// and OnPropertyChanged passes null to each binding's Apply.
        /// </summary>
        private Shape? shape;
        /// <summary>
        /// Lets Bind skip a repeated call for the same shape; Unbind clears it but keeps the shape,
        /// so a later Bind to that shape subscribes again.
        /// </summary>
        private bool handlersAttached;
        private readonly ObservableCollection<Property> properties;
        private readonly ObservableCollection<Binding> bindings;

        /// <summary>
        /// Json.NET calls this with the deserialized collections, and DeserializeFallback calls it
        /// directly; a null properties argument makes the query below throw.
        /// </summary>
        [JsonConstructor]
        public SmartDiagramModel(
            ObservableCollection<Property> properties,
            ObservableCollection<Binding> bindings )
        {
            // Properties are copied into a new collection ordered by group descending, so the
            // stored order never depends on the order in the config. A null argument makes the
            // query throw.
            this.properties = new ObservableCollection<Property>(
                from x in properties
                orderby x.Group descending
                select x );

            // Only the reference is stored, so the caller's collection and this model share the
            // same bindings.
            this.bindings = bindings;

            // The default WPF view of Properties is grouped by Group, so controls bound to it show
            // the properties in sections; Clear leaves exactly one grouping in the view.
            var groupedView = CollectionViewSource.GetDefaultView( this.Properties );
            groupedView.GroupDescriptions.Clear();
            groupedView.GroupDescriptions.Add(
                new PropertyGroupDescription( nameof( Property.Group ) ) );
        }

        internal Shape? Shape
        {
            get => shape;
            private set => shape = value;
        }

        [DataMember]
        public ObservableCollection<Property> Properties => properties;

        [DataMember]
        public ObservableCollection<Binding> Bindings => bindings;

        /// <summary>
        /// The sender is the Property that raised the event. The group's child shapes are collected
        /// once per change, and only bindings whose Properties contain that sender are applied.
        /// </summary>
        private void OnPropertyChanged( object? sender, PropertyChangedEventArgs e )
        {
            var shapes = this.Shape?.GroupItems.OfType<Shape>().ToList();

            // OfType also skips null entries in Bindings.
            foreach ( var binding in this.Bindings.OfType<Binding>().Where( x => x.Properties.Contains( sender ) ) )
            {
                binding.Apply( shapes );
            }
        }

        /// <summary>
        /// Only group shapes are accepted; any other shape returns without changing Shape or the
        /// attached flag.
        /// </summary>
        public void Bind( Shape shape )
        {
            if ( shape.Type != MsoShapeType.msoGroup )
            {
                return;
            }

            // A second Bind to the same shape while subscribed does nothing. Binding a different
            // shape goes on and replaces Shape.
            if ( this.Shape == shape && this.handlersAttached )
            {
                return;
            }

            this.Shape = shape;
            this.handlersAttached = true;

            if ( this.Properties is null )
            {
                return;
            }

            foreach ( var p in this.Properties )
            {
                // Removing before adding keeps each property at one subscription even when Bind
                // runs again for a new shape while already subscribed.
                p.PropertyChanged -= OnPropertyChanged;
                p.PropertyChanged += OnPropertyChanged;
            }
        }

        /// <summary>
        /// Unbind detaches handlers but keeps the shape reference; a later Bind to the same
        /// shape re-attaches them.
        /// </summary>
        public void Unbind()
        {
            // The flag is cleared first, so the next Bind subscribes again even for the same
            // shape.
            this.handlersAttached = false;
            if ( this.Properties is null )
            {
                return;
            }

            foreach ( var p in this.Properties )
            {
                p.PropertyChanged -= OnPropertyChanged;
            }
        }

        /// <summary>
        /// Writes the model to the bound shape. It returns quietly when unbound, when the shape's
        /// Application is not a PowerPoint application, or when nothing changed. Any exception is
        /// logged, not rethrown.
        /// </summary>
        public void Save()
        {
            try
            {
                if ( this.Shape is null )
                {
                    return;
                }
                if ( this.Shape.Application is not Microsoft.Office.Interop.PowerPoint.Application pptApp )
                {
                    return;
                }
                var str = this.ToConfig();
                // Comparing encoded strings avoids adding an undo step when nothing changed.
                if ( this.Shape.GetSmartDiagramConfig() == str )
                {
                    return;
                }
                // The write gets its own undo entry, and alerts are switched off before the config
                // is set.
                pptApp.StartNewUndoEntry();
                pptApp.DisplayAlerts = PpAlertLevel.ppAlertsNone;

                this.Shape.SetSmartDiagramConfig( str );
            }
            catch ( Exception ex )
            {
                // The logger is resolved from the MvvmCross container only when a failure happens.
                Mvx.IoCProvider.Resolve<ILogger>().LogError( ex, "Saving the smart diagram failed.", Array.Empty<object>() );
            }
        }

        /// <summary>
        /// Returns null for a null or non-group shape, or for a missing or unrecognized config, and
        /// also when both the normal and the fallback read fail.
        /// </summary>
        public static SmartDiagramModel? FromShape( Shape? shape )
        {
            if ( shape is null || !TryGetConfig( shape, out var config ) )
            {
                return null;
            }

            try
            {
                return JsonConvert.DeserializeObject<SmartDiagramModel>( config, serializerSettings );
            }
            catch ( Exception e )
            {
                // The older layout is tried next; on success the converted config is written back,
                // so the next read takes the normal path.
                try
                {
                    var model = DeserializeFallback( config );
                    shape.SetSmartDiagramConfig( model.ToConfig() );
                    return model;
                }
                catch ( Exception )
                {
                    // When the fallback fails as well, its own exception is dropped and both
                    // messages are logged with the first exception.
                    Mvx.IoCProvider.Resolve<ILogger>().LogError( e, "Converting the old smart diagram config failed.", Array.Empty<object>() );
                }
                Mvx.IoCProvider.Resolve<ILogger>().LogError( e, "Reading the smart diagram config failed.", Array.Empty<object>() );
            }
            return null;
        }

        /// <summary>
        /// Reads the older layout: a top-level Properties array whose entries have Name,
        /// PropertyEnum, CurrentValue and Bindings. The properties made for an entry are kept in
        /// the last* locals and passed to that entry's bindings. For example, PropertyEnum
        /// "Color4_TextColor" with a "Text_" binding yields a ValueProperty, a StringProperty and a
        /// BooleanProperty, plus a VisibilityBinding and a TextBinding.
        /// </summary>
        private static SmartDiagramModel DeserializeFallback( string configre )
        {
            var tokenArray = (JArray)JObject.Parse( configre )["Properties"];
            var properties = new List<Property>();
            var bindings = new List<Binding>();

            foreach ( var tokenProperty in tokenArray )
            {
                // Name is read as an integer and turned into text, so 3 becomes "3".
                var propertyName = ( (int)tokenProperty["Name"] ).ToString();
                var propertyEnum = (string?)tokenProperty["PropertyEnum"];
                var currentValue = tokenProperty["CurrentValue"];
                var currentValueArray = (JArray)tokenProperty["Bindings"];
                // These are reset for each entry, so a binding that does not fit its entry's
                // PropertyEnum gets null properties.
                var lastColorValue = default( ColorProperty );
                var lastFirstColorValue = default( ColorProperty );
                var lastSecondColorValue = default( ColorProperty );
                var lastValueValue = default( ValueProperty );
                var lastStringValue = default( StringProperty );
                var lastIconValue = default( IconProperty );
                var lastBooleanValue = default( BooleanProperty );

                if ( propertyEnum is not null )
                {
                    switch ( propertyEnum )
                    {
                        // The light color comes from LightColor.Value and the dark color from
                        // DarkColor.Color. The light one also serves as lastColorValue, so a
                        // Color_ binding on this entry uses it.
                        case "Color4_Color":
                            lastFirstColorValue = CreateColorProperty( propertyName, currentValue["LightColor"]["Value"] );
                            lastSecondColorValue = CreateColorProperty( propertyName, currentValue["DarkColor"]["Color"] );
                            lastColorValue = lastFirstColorValue;
                            lastValueValue = CreateValueProperty( propertyName, currentValue["BrightnessFactor"] );
                            lastStringValue = CreateStringProperty( propertyName );
                            lastBooleanValue = CreateBooleanProperty( propertyName );
                            properties.Add( lastValueValue );
                            properties.Add( lastFirstColorValue );
                            properties.Add( lastSecondColorValue );
                            properties.Add( lastStringValue );
                            properties.Add( lastBooleanValue );
                            break;
                        case "Color4_LineColor":
                            lastColorValue = CreateColorProperty( propertyName, currentValue["Color"] );
                            properties.Add( lastColorValue );
                            break;
                        case "Color4_TextColor":
                            lastValueValue = CreateValueProperty( propertyName, currentValue );
                            lastStringValue = CreateStringProperty( propertyName );
                            lastBooleanValue = CreateBooleanProperty( propertyName );
                            properties.Add( lastValueValue );
                            properties.Add( lastStringValue );
                            properties.Add( lastBooleanValue );
                            break;
                        case "Icon":
                            lastIconValue = CreateIconProperty( propertyName );
                            properties.Add( lastIconValue );
                            break;
                        // An unknown PropertyEnum adds no property, but the entry's bindings are
                        // still read.
                        default:
                            break;
                    }
                }

                foreach ( var tokenBinding in currentValueArray )
                {
                    Binding? lastBindingValue = null;
                    var shapeIds = tokenBinding["IdList"].ToObject<List<string>>();
                    var parameters = tokenBinding["Parameters"];
                    VisibilityBinding visibilityBindingValue;
                    var bindingType = (string?)tokenBinding["BindingType"];

                    // A missing or unknown BindingType adds no binding.
                    if ( bindingType is not null )
                    {
                        switch ( bindingType )
                        {
                            case "Gradient_":
                                lastBindingValue = new GradientBinding( new GradientParameters(
                                    shapeIds,
                                    parameters["Kind"].ToObject<ColorFormatKind>(),
                                    (double)parameters["Opacity"] ),
                                    lastValueValue,
                                    lastFirstColorValue,
                                    lastSecondColorValue );
                                break;
                            case "Color_":
                                lastBindingValue = new ColorBinding( new ColorParameters(
                                    shapeIds,
                                    parameters["ColorFormatKind"].ToObject<ColorFormatKind>(),
                                    (int)parameters["BrightnessFactor"],
                                    (double)parameters["BrightnessOffset"],
                                    0d ),
                                    lastColorValue );
                                break;
                            case "Text_":
                                lastBindingValue = new TextBinding( new ShapesParameters( shapeIds ), lastValueValue, lastStringValue );
                                // The visibility binding is added at once and the text binding
                                // after the switch, so it comes before the text binding in the
                                // list.
                                visibilityBindingValue = new VisibilityBinding( new ShapesParameters( shapeIds ), lastBooleanValue );
                                bindings.Add( visibilityBindingValue );
                                break;
                            case "Icon_":
                                lastBindingValue = new IconBinding( new ShapesParameters( shapeIds ), lastIconValue );
                                break;
                            case "Adjustment_":
                                lastBindingValue = new AdjustmentBinding( new AdjustmentParameters(
                                    shapeIds,
                                    (int)parameters["Angle"],
                                    (double)parameters["Value"],
                                    (double)parameters["MaxScale"] ),
                                    lastValueValue );
                                break;
                            case "Position_":
                                lastBindingValue = new PositionBinding( new PositionParameters(
                                    (string)parameters["RelativeX"],
                                    (string)parameters["RelativeY"],
                                    parameters["AlignX"].ToObject<HorizontalAlignmentKind>(),
                                    parameters["AlignY"].ToObject<VerticalAlignmentKind>(),
                                    (bool)parameters["MoveWithChildren"] ),
                                    lastValueValue );
                                break;
                            case "RelativePosition_":
                                lastBindingValue = new RelativePositionBinding( new RelativePositionParameters(
                                    (string)parameters["RelativeTo"],
                                    (string)parameters["PlaceBy"],
                                    (double)parameters["OffsetX"],
                                    (double)parameters["OffsetY"],
                                    (double)parameters["DeltaX"],
                                    (double)parameters["DeltaY"],
                                    (double)parameters["RatioX"],
                                    (double)parameters["RatioY"] ),
                                    lastValueValue );
                                break;
                            default:
                                break;
                        }
                    }
                    if ( lastBindingValue is not null )
                    {
                        bindings.Add( lastBindingValue );
                    }
                }
            }
            // The constructor applies the same descending group order again.
            return new SmartDiagramModel( new ObservableCollection<Property>( from x in properties orderby x.Group descending select x ), new ObservableCollection<Binding>( bindings ) );
        }

        /// <summary>
        /// Accepts only a group whose stored string decodes and contains either the model's current
        /// full type name or the name "garriTra.ViewModels.SmartDiagramModel". On every false path
        /// config stays empty, and a decoding exception counts as false.
        /// </summary>
        public static bool TryGetConfig( Shape? shape, out string config )
        {
            config = string.Empty;
            if ( shape is null || !( shape.Type == MsoShapeType.msoGroup ) )
            {
                return false;
            }

            var str = shape.GetSmartDiagramConfig();
            if ( string.IsNullOrEmpty( str ) )
            {
                return false;
            }

            try
            {
                var value = str.DecodeConfig();
                var flag = value.Contains( typeof( SmartDiagramModel ).ToString() ) || value.Contains( "garriTra.ViewModels.SmartDiagramModel" );
                if ( flag )
                {
                    config = value;
                }
                return flag;
            }
            catch ( Exception )
            {
                return false;
            }
        }

        /// <summary>
        /// The JSON from ToString, encoded; this is the form Save and FromShape write to the shape
        /// and compare against.
        /// </summary>
        public string ToConfig() => this.ToString().EncodeConfig();

        public override string ToString() => JsonConvert.SerializeObject( this, serializerSettings );

        /// <summary>
        /// PreserveReferencesHandling.Objects makes a property listed by several bindings come back
        /// as one object, the same one that Bind subscribes to, so OnPropertyChanged can match
        /// bindings to it. TypeNameHandling.Objects writes $type so derived Property and Binding
        /// types are restored, with names resolved through SmartDiagramSerializationBinder. Replace
        /// makes Json.NET create new collections instead of filling existing ones.
        /// </summary>
        static SmartDiagramModel()
        {
            var jsonSerializerSettings = new JsonSerializerSettings();
            jsonSerializerSettings.PreserveReferencesHandling = PreserveReferencesHandling.Objects;
            jsonSerializerSettings.TypeNameHandling = TypeNameHandling.Objects;
            jsonSerializerSettings.SerializationBinder = new SmartDiagramSerializationBinder( typeof( SmartDiagramModel ) );
            jsonSerializerSettings.ObjectCreationHandling = ObjectCreationHandling.Replace;
            serializerSettings = jsonSerializerSettings;
        }

        #region Creators

        /// <summary>
        /// Color text is converted by WPF's BrushConverter, for example "#FF0000" to a solid red
        /// brush; the cast requires a solid color brush. ObjectType picks a theme color or a recent
        /// color, and any other value gives null.
        /// </summary>
        internal static garriTra.Models.OfficeColor.OfficeColor? ParseOfficeColor( JToken token )
        {
            var brushColor = (SolidColorBrush)new BrushConverter().ConvertFromString(
                (string)token["Color"] );

            var valueType = (string)token["ObjectType"];

            switch ( valueType )
            {
                case "$garriTra.Models.OfficeColor.OfficeThemeColor":
                    {
                        return new garriTra.Models.OfficeColor.OfficeThemeColor(
                            token["ThemeColorScheme"].ToObject<MsoThemeColorSchemeIndex>(),
                            (double)token["AccentMode"],
                            (double)token["BrightnessFactor"],
                            brushColor );
                    }
                // The brush is not used here, but Color is still parsed above, so invalid color
                // text throws even for a recent color.
                case "$garriTra.Models.OfficeColor.OfficeRecentColor":
                    {
                        return new garriTra.Models.OfficeColor.OfficeRecentColor(
                            (int)token["SchemeColor"] );
                    }
                default:
                    {
                        return null;
                    }
            }
        }

        internal static ColorProperty CreateColorProperty( string name, JToken token ) =>
            new ColorProperty(
                name,
                SmartDiagramModel.ParseOfficeColor( token ) );

        /// <summary>
        /// Reads the lowercase value, min and max fields; the last two arguments are fixed for
        /// every converted property.
        /// </summary>
        internal static ValueProperty CreateValueProperty( string name, JToken token ) =>
            new ValueProperty(
                name,
                (double)token["value"],
                (double)token["min"],
                (double)token["max"],
                true,
                0 );

        /// <summary>
        /// Converted text properties start empty, because the older layout carries no text.
        /// </summary>
        internal static StringProperty CreateStringProperty( string name ) =>
            new StringProperty(
                name,
                string.Empty );

        /// <summary>
        /// Converted boolean properties start as true.
        /// </summary>
        internal static BooleanProperty CreateBooleanProperty( string name ) =>
            new BooleanProperty(
                name,
                true );

        /// <summary>
        /// Converted icon properties start with an empty name, because the older layout carries no
        /// icon.
        /// </summary>
        internal static IconProperty CreateIconProperty( string name ) =>
            new IconProperty(
                name,
                string.Empty );

        #endregion
    }
}
