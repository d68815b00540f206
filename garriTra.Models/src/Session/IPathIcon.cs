/*
 * An icon built from WPF Geometry data, drawn in a given Color.
 */
using System.Windows.Media;

namespace garriTra.Models.Session
{
    public interface IPathIcon : IIcon
    {
        System.Windows.Media.Geometry Data { get; }
        System.Windows.Media.Color Color { get; }
    }
}
