/*
 * Lists the icon kinds Path, Url and Base64, and defines the base icon interface that reports one
 * of them.
 */
namespace garriTra.Models.Session
{
    public enum IconKind
    {
        Path,
        Url,
        Base64,
    }

    public interface IIcon
    {
        IconKind Type { get; }
    }
}
