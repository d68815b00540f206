/*
 * Text binding that pairs a numeric value property and shape parameters with a string property.
 */
namespace garriTra.Plugins.SmartDiagram.Shared
{
    public interface ITextBinding : IShapesBinding<IValueProperty, IShapesParameters>, IBinding<IValueProperty, IShapesParameters>, IBinding<IShapesParameters>, IBinding
    {
        IStringProperty StringProperty { get; }
    }
}
