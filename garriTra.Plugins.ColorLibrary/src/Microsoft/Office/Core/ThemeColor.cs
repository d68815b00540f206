/*
 * Exposes one theme color through COM, where the default member RGB, at dispatch id 0, reads or
 * writes the color as an integer.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace Microsoft.Office.Core
{
    [ComImport, GuidAttribute("000C03A1-0000-0000-C000-000000000046"), TypeIdentifierAttribute()]
    [System.Reflection.DefaultMember("RGB")]
    public interface ThemeColor : _IMsoDispObj
    {
          [DispId(0)] int RGB{[DispId(0)]get;[DispId(0)][param:In] set;}
    }
}


#pragma warning restore 1591
