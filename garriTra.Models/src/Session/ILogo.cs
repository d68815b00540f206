/*
 * A logo made of an image given as a URL icon and text given as a path icon.
 */
namespace garriTra.Models.Session
{
    public interface ILogo
    {
        IUrlIcon Image { get; }
        IPathIcon Text { get; }
    }
}
