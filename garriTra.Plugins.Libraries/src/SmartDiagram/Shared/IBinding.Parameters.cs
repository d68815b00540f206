/*
 * A binding that exposes its parameters; TParameters is covariant, so an
 * IBinding<IColorParameters> can be used as an IBinding<IParameters>.
 */
namespace garriTra.Plugins.SmartDiagram.Shared
{
    public interface IBinding<out TParameters> : IBinding where TParameters : IParameters
    {
        TParameters Parameters { get; }
    }
}
