/*
 * Binding of a numeric value property with gradient parameters, plus a primary and a secondary
 * color property.
 */
namespace garriTra.Plugins.SmartDiagram.Models
{
    public interface IGradientBinding : IBinding<IValueProperty, IGradientParameters>
    {
        IColorProperty PrimaryColorProperty { get; }

        IColorProperty SecondaryColorProperty { get; }
    }
}
