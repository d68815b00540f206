/*
 * Two mutable lists of content kinds: one for View and one for Upload.
 */
using garriTra.Models.Session.Content;
using System.Collections.Generic;

namespace garriTra.Models.Session
{
    public interface IUserPermissions
    {
        List<ContentKind> View { get; }
        List<ContentKind> Upload { get; }
    }
}
