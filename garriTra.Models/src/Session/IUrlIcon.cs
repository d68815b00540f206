/*
 * An icon whose content is held as a Data string.
 */
namespace garriTra.Models.Session
{
    public interface IUrlIcon : IIcon
    {
        string Data { get; }
    }
}
