/*
 * Adds a typed property to a binding; both type arguments are covariant and constrained to
 * IProperty and IParameters.
 */
namespace garriTra.Plugins.SmartDiagram.Shared
{
    public interface IBinding<out TProperty, out TParameters> : IBinding<TParameters> where TProperty : IProperty where TParameters : IParameters
    {
        TProperty Property { get; }
    }
}
