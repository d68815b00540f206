/*
 * Shapes binding over a value property that also exposes a string property.
 */
namespace garriTra.Plugins.SmartDiagram.Models
{
    public interface ITextBinding : IShapesBinding<IValueProperty, IShapesParameters>
    {
        IStringProperty StringProperty { get; }
    }
}
