/*
 * Wraps the sequence of upload spaces in a single object.
 */
using System.Collections.Generic;

namespace garriTra.Models.Session.Content
{
    public interface IUploadSpaces
    {
        IEnumerable<IUploadSpace> Spaces { get; }
    }
}
