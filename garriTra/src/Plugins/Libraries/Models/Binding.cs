/*
 * Defines bindings that push property values onto PowerPoint shapes, each pairing a parameters
 * object with one or more properties. A caller hands Apply the full shape list. The shapes-based
 * branch filters that list by name before calling ApplyShapes, and the relative branch picks out
 * two named shapes. The concrete bindings then set an adjustment handle, a colour or a gradient
 * split. The first property passed to a typed binding becomes its primary Property, and the whole
 * list is kept in Properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.Libraries.Models
{
    public abstract class Binding
    {
        /// <summary>
        /// Holds every property passed to the constructor, in argument order, and is exposed as
        /// Properties.
        /// </summary>
        private readonly ObservableCollection<Property> propertyCollection;

        /// <summary>
        /// Receives every candidate shape; each subclass decides which of them it touches.
        /// </summary>
        public abstract void Apply(List<Shape> shapes);

        protected Binding(params Property[] properties)
        {
            propertyCollection = new ObservableCollection<Property>(properties);
        }

        public ObservableCollection<Property> Properties => propertyCollection;
    }

    public abstract class Binding<TParameters> : Binding 
        where TParameters : Parameters
    {
        private readonly TParameters bindingParameters;

        protected Binding(TParameters parameters, params Property[] properties) : base(properties)
        {
            bindingParameters = parameters;
        }

        public TParameters Parameters => bindingParameters;
    }

    public abstract class Binding<TProperty, TParameters> : Binding<TParameters>
        where TProperty : Property
        where TParameters : Parameters
    {
        private readonly TProperty primaryProperty;

        /// <summary>
        /// The primary property is the first argument, cast directly to TProperty, so a first
        /// property of another type throws here. An empty list leaves Property null, which the
        /// subclasses check before using it.
        /// </summary>
        protected Binding(TParameters parameters, params Property[] properties) : base(parameters, properties)
        {
            if (properties == null) return;
            
            primaryProperty = (TProperty)properties.FirstOrDefault();
        }

        public TProperty Property => primaryProperty;
    }

    public abstract class ShapesBinding<TProperty, TParameters> : Binding<TProperty, TParameters>
        where TProperty : Property
        where TParameters : ShapesParameters
    {
        protected ShapesBinding(TParameters parameters, TProperty property) : base(parameters, property)
        {
        }

        protected ShapesBinding(TParameters parameters, params Property[] properties) : base(parameters, properties)
        {
        }

        /// <summary>
        /// Without parameters there is no name list, so nothing is applied.
        /// </summary>
        public override void Apply(List<Shape> shapes)
        {
            if (Parameters == null)
                return;
            
            // Keeps only shapes whose names appear in ShapeNames, in the caller's order, which
            // GradientBinding relies on when it splits shapes by position.
            var source = shapes.Where(shape => (Parameters.ShapeNames).Contains(shape.Name))
                .ToList();
            
            ApplyShapes(source);
        }

        public abstract void ApplyShapes(List<Shape> shapes);
    }

    public abstract class RelativeShapeBinding<TProperty, TParameters> : Binding<TProperty, TParameters>
        where TProperty : Property
        where TParameters : RelativeShapeParameters
    {
        protected RelativeShapeBinding(TParameters parameters, TProperty property) : base(parameters, property)
        {
        }
    
        /// <summary>
        /// Uses the first shape with each name, so duplicate names after the first are ignored.
        /// </summary>
        public override void Apply(List<Shape> shapes)
        {
            var valueShape = shapes.FirstOrDefault(shape => shape.Name == Parameters?.ValueShapeName);
            var relativeShape = shapes.FirstOrDefault(shape => shape.Name == Parameters?.RelativeShapeName);

            // If either named shape is missing, ApplyShapes is never called and no shape changes.
            if (valueShape == null || relativeShape == null || Parameters == null)
                return;
        
            ApplyShapes(valueShape, relativeShape);
        }

        public abstract void ApplyShapes(Shape valueShape, Shape relativeShape);
    }

    public class AdjustmentBinding : ShapesBinding<ValueProperty, AdjustmentParameters>
    {
        public AdjustmentBinding(AdjustmentParameters parameters, ValueProperty property) : base(parameters, property)
        {
            
        }

        /// <summary>
        /// Maps the property value linearly from StartValue to EndValue and writes it to one
        /// adjustment handle on every shape.
        /// </summary>
        public override void ApplyShapes(List<Shape> shapes)
        {
            if (Parameters is not { } parameters || Property is not { } property)
                return;
            
            // A value of exactly zero is replaced by 0.001, so the result sits just above
            // StartValue. For example, with start 10 and end 50, value 0 gives 10.04 and value 0.5
            // gives 30.
            var height = property.Value.Equals(0d) ? 0.001 : property.Value;
            var value = parameters.StartValue + (parameters.EndValue - parameters.StartValue) * height;

            var adjustmentNumber = parameters.Index;
            foreach (var s in shapes)
            {
                var avlistCount = s.Adjustments.Count;
                // Adjustments are indexed from 1, so a shape is skipped when Index falls outside 1
                // to its adjustment count, including shapes with no adjustments.
                if (avlistCount <= 0 || adjustmentNumber <= 0 || adjustmentNumber > avlistCount )
                    continue;
            
                s.Adjustments[adjustmentNumber] = (float)value;
            }
        }
    }

    public class ColorBinding : ShapesBinding<ColorProperty, ColorParameters>
    {
        public ColorBinding(ColorParameters parameters, ColorProperty property) : base(parameters, property)
        {
            
        }

        public override void ApplyShapes(List<Shape> shapes)
        {
            if (Parameters == null)
                return;

            // Returns when the property, its value or the cloned value is null. Later edits apply
            // to the result of Clone and not to Property.Value itself.
            if (Property?.Value?.Clone() is not garriTra.Models.OfficeColor.OfficeColor color)
                return;

            if (color is garriTra.Models.OfficeColor.OfficeThemeColor themeColor)
            {
                var lum = themeColor.Brightness;
                // Moves brightness toward 1 by the fraction Parameters.BrightnessOffset. For
                // example, brightness 0.2 with offset 0.5 gives 0.6.
                themeColor.Brightness = lum + (1f - lum) * Parameters.BrightnessOffset;
                var number = (int)themeColor.ObjectThemeColor + Parameters.AccentOffset;
                // Shifts the theme index and wraps it into 1-12. For example, index 11 with offset 3
                // becomes 2. A negative sum stays negative after the modulo.
                themeColor.ObjectThemeColor = (Microsoft.Office.Core.MsoThemeColorSchemeIndex)((number - 1) % 12 + 1);
            }
        

            // Chooses which colour format receives the colour. A Type outside these three cases
            // leaves the action null, and no shape is changed.
            Action<Shape> action = null;
            switch (Parameters.Type)
            {
                case ColorFormatKind.Fill:
                    action = shape => color.ApplyTo(shape.Fill.ForeColor);
                    break;
                case ColorFormatKind.Line:
                    action = shape => color.ApplyTo(shape.Line.ForeColor);
                    break;
                case ColorFormatKind.Text:
                    action = shape => color.ApplyTo(shape.TextFrame2.TextRange.Font.Fill.ForeColor);
                    break;
            }

            if (action == null) return;
        
            foreach (var shape in shapes)
            {
                action.Invoke(shape);
            }
        }
    }

    /// <summary>
    /// Treats the filtered shapes as a row and fills them so the value property marks how far the
    /// primary colour reaches along it.
    /// </summary>
    public class GradientBinding : ShapesBinding<ValueProperty, GradientParameters>
    {
        public ColorProperty PrimaryColorProperty { get; }
        public ColorProperty SecondaryColorProperty { get; }

        /// <summary>
        /// The value property sets the split point; all three properties are listed for the editor.
        /// </summary>
        public GradientBinding(GradientParameters parameters, ValueProperty property, ColorProperty primaryColorProperty, ColorProperty secondaryColorProperty)
            : base(parameters, property, primaryColorProperty, secondaryColorProperty)
        {
            PrimaryColorProperty = primaryColorProperty;
            SecondaryColorProperty = secondaryColorProperty;
        }

        public override void ApplyShapes(List<Shape> shapes)
        {
            if (Parameters == null)
                return;

            var primaryColor = PrimaryColorProperty.Value;
            var secondaryColor = SecondaryColorProperty.Value;
        
            int shapesCount = shapes.Count;
            if (Property is not { } property)
                return;

            // Scales the value to a shape count. For example, value 0.5 over 5 shapes gives 2.5,
            // so end1 is 1 and end2 is 2. Shapes 0 and 1 get solid primary, shape 2 gets the
            // gradient, and shapes 3 and 4 get solid secondary.
            double tern = property.Value * shapesCount;
            int end1 = (int)Math.Floor(tern) - 1;
            // When the product is a whole number, end1 equals end2 and no shape gets a gradient.
            // For example, 0.5 over 4 shapes fills two shapes with each colour. Value 1 makes
            // every shape primary, and value 0 makes every shape secondary.
            int end2 = (int)Math.Ceiling(tern) - 1;
            double? angle = Parameters.Angle;
            for (int i = 0; i <= end1; i++)
            {
                GradientBinding.ApplySolidFill(shapes[i], primaryColor);
            }
            for (int j = end1 + 1; j <= end2; j++)
            {
                FillFormat fill = shapes[j].Fill;
                // The value equals the fractional part of the product, 0.5 in the example above,
                // and becomes the gradient split position within the boundary shape.
                double value = tern - end2;
                primaryColor?.ApplyTo(fill.ForeColor);
                secondaryColor?.ApplyTo(fill.BackColor);
                fill.OneColorGradient(Microsoft.Office.Core.MsoGradientStyle.msoGradientVertical, 1, 1f);
                if (angle is {} value2) fill.GradientAngle = (float)value2;
                // Adds two stops 0.001 apart at the split position, so the colour change between
                // them is nearly sharp. Stops 1 to 4 are then coloured primary, secondary,
                // primary, secondary.
                fill.GradientStops.Insert(0, (float)value, 0f, -1);
                fill.GradientStops.Insert(0, (float)(value + 0.001), 0f, -1);
            
                primaryColor?.ApplyTo(fill.GradientStops[1].Color);
                primaryColor?.ApplyTo(fill.GradientStops[1].Color);
                secondaryColor?.ApplyTo(fill.GradientStops[2].Color);
                primaryColor?.ApplyTo(fill.GradientStops[3].Color);
                secondaryColor?.ApplyTo(fill.GradientStops[4].Color);
            }
            for (int k = end2 + 1; k < shapesCount; k++)
            {
                GradientBinding.ApplySolidFill(shapes[k], secondaryColor);
            }
        }

        /// <summary>
        /// Sets the colour before switching to a solid fill. A null colour leaves the existing fore
        /// colour and only makes the fill solid.
        /// </summary>
        internal static void ApplySolidFill(Shape shape, garriTra.Models.OfficeColor.OfficeColor color)
        {
            color?.ApplyTo(shape.Fill.ForeColor);
            shape.Fill.Solid();
        }
    }
}
