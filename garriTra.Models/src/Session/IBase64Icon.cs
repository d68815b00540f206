/*
 * Base64 icon contract. Base64IconModel fills Image after construction.
 */
using System.Windows.Media;

namespace garriTra.Models.Session
{
    public interface IBase64Icon : IIcon
    {
        string Data { get; }

        ImageSource Image { get; }
    }
}
