/*
 * Bit flags for the registry changes to watch; Key | Value gives 5.
 */
using System;

namespace garriTra.Helpers.RegistryHelper
{
    [Flags]
    public enum RegChangeNotifyFilter
    {
        Key = 0x00000001,
        Attribute = 0x00000002,
        Value = 0x00000004,
        Security = 0x00000008
    }
}
