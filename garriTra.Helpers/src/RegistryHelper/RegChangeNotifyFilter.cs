/*
 * Bit flags, combinable with bitwise OR, that select which kinds of registry key change to watch
 * for.
 */
using System;
using Vanara.PInvoke;


namespace garriTra.Helpers.RegistryHelper
{
    /// <summary>
    /// 用于监视注册表键的更改的筛选器
    /// </summary>
    [Flags]
    public enum RegChangeNotifyFilter
    {
        Key = 1,
        Attribute = 2,
        Value = 4,
        Security = 8,
    }
}
