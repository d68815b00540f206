/*
 * Extends INameWithId with a path-geometry icon.
 */
namespace garriTra.Models.Session
{
    public interface IAccount : INameWithId
    {
        IPathIcon Icon { get; }
    }
}
