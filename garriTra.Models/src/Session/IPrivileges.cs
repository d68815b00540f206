/*
 * A titled sequence of privilege entries.
 */
using System.Collections.Generic;

namespace garriTra.Models.Session
{
    public interface IPrivileges
    {
        string Title { get; }
        IEnumerable<IPrivilege> Items { get; }
    }
}
