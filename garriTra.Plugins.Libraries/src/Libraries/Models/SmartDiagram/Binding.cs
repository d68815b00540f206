/*
 * Base classes for bindings, which turn the state of one or more properties into changes on
 * PowerPoint shapes. Binding keeps the property list that SmartDiagramModel checks to pick the
 * bindings that react to a changed property. The generic layers add typed parameters and a typed
 * first property. ShapesBinding narrows the shapes given to Apply to those named in its
 * parameters. RelativeShapeBinding looks up one value shape and one relative shape by name. Each
 * then hands its shapes to the subclass's ApplyShapes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Plugins.SmartDiagram.Shared;

namespace garriTra.Plugins.Libraries.Models.SmartDiagram
{
	public abstract class Binding:IBinding
	{
		/// <summary>
		/// Membership in this collection decides whether a binding runs when a property raises
		/// PropertyChanged in SmartDiagramModel.
		/// </summary>
		private readonly ObservableCollection<IProperty> _properties;

		protected Binding(params IProperty[] properties)
		{
			_properties = new ObservableCollection<IProperty>(properties);
		}

		public ObservableCollection<IProperty> Properties => _properties;
		public abstract void Apply(List<Shape> shapes);
	}

	public abstract class Binding<TParameters>:Binding, IBinding<TParameters>
		where TParameters:IParameters
	{
		private readonly TParameters _parameters;

		protected Binding(TParameters parameters, params IProperty[] properties) : base(properties)
		{
			_parameters = parameters;
		}

		public TParameters Parameters => _parameters;
	}

	public abstract class Binding<TProperty, TParameters>: Binding<TParameters>, IBinding<TProperty, TParameters>
		where TProperty:IProperty
		where TParameters : IParameters
	{
		private readonly TProperty _property;

		protected Binding(TParameters parameters, params IProperty[] properties) : base(parameters, properties)
		{
			if (properties == null) { return; }
			// Property is the first argument cast to TProperty. An empty array leaves it at its
			// default, and a first element of another type throws InvalidCastException.
			_property = (TProperty) properties.FirstOrDefault();
		}

		public TProperty Property => _property;
	}

	public abstract class ShapesBinding<TProperty, TParameters>: Binding<TProperty, TParameters>,
		IShapesBinding<TProperty, TParameters>
		where TProperty : IProperty
		where TParameters : IShapesParameters
	{
		/// <summary>
		/// The single property is passed on as a one-element params array, so it becomes both
		/// Properties[0] and Property.
		/// </summary>
		protected ShapesBinding(TParameters parameters, TProperty property) : base(parameters, property)
		{
		}

		protected ShapesBinding(TParameters parameters, params IProperty[] properties) : base(parameters, properties)
		{
		}

		public override void Apply(List<Shape> shapes)
		{
			if (Parameters == null) { return; }

			// Matching uses exact shape names. Shapes with unlisted names are dropped, and several
			// group items sharing a listed name all match.
			var fieldShapes = shapes.Where(e => Parameters.ShapeNames.Contains(e.Name)).ToList();

			ApplyShapes(fieldShapes);
		}
		public abstract void ApplyShapes(List<Shape> shapes);
	}

	public abstract class RelativeShapeBinding<TProperty, TParameters> : Binding<TProperty, TParameters>,
		IRelativeShapeBinding<TProperty, TParameters>
		where TProperty : IProperty
		where TParameters : IRelativeShapeParameters
	{
		protected RelativeShapeBinding(TParameters parameters, TProperty property) : base(parameters, property)
		{
		}

		public override void Apply(List<Shape> shapes)
		{
			// If several shapes share a name, FirstOrDefault takes the first. If either name has
			// no match, nothing is applied.
			var valueShape = shapes.FirstOrDefault(e => e.Name == Parameters.ValueShapeName);
			var relativeShape = shapes.FirstOrDefault(e => e.Name == Parameters.RelativeShapeName);

			if (valueShape == null || relativeShape == null || Parameters == null) { return; }

			ApplyShapes(valueShape, relativeShape);
		}

		public abstract void ApplyShapes(Shape valueShape, Shape relativeShape);
	}
}
