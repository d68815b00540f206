using System.Windows.Media;

namespace garriTra.Models.Session
{
    /// <summary>
    /// Icon drawn from WPF geometry filled with Color.
    /// </summary>
    public interface IPathIcon : IIcon
    {
        Geometry Data { get; }
        Color Color { get; }
    }
}
