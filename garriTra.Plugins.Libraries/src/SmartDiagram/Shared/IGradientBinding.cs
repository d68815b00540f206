/*
 * Gradient binding whose Property is an IValueProperty and whose Parameters are
 * IGradientParameters, plus primary and secondary color properties.
 */
namespace garriTra.Plugins.SmartDiagram.Shared
{
    public interface IGradientBinding : IBinding<IValueProperty, IGradientParameters>, IBinding<IGradientParameters>, IBinding
    {
        IColorProperty PrimaryColorProperty { get; }
        IColorProperty SecondaryColorProperty { get; }
    }
}
