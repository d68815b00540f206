/*
 * Binding contracts: the one-argument form exposes the parameters, and the two-argument form also
 * exposes the bound property.
 */
namespace garriTra.Plugins.SmartDiagram.Models
{
    public interface IBinding<out TParameters> : IBinding where TParameters : IParameters
    {
        TParameters Parameters { get; }
    }

    /// <summary>
    /// Both type parameters are covariant, so a binding with more derived property and parameter
    /// types can be used as this interface.
    /// </summary>
    public interface IBinding<out TProperty, out TParameters> : IBinding<TParameters>, IBinding where TProperty : IProperty where TParameters : IParameters
    {
        TProperty Property { get; }
    }
}
