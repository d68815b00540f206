/*
 * Bit flags that can be combined; for example, Add|Delete is 3, and Denied (0) sets none.
 */
using System;

namespace garriTra.Models.User.Info
{
    [Flags]
    public enum BindingPermission
    {
        Denied = 0,
        Add = 1,
        Delete = 2,
        ModifyPassword = 4,
        ModifyBinding = 8
    }
}
