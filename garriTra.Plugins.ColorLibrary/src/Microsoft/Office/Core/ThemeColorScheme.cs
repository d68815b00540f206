/*
 * Gives COM access to a theme's color scheme. Colors returns the ThemeColor for one
 * MsoThemeColorSchemeIndex slot, and Save writes the whole scheme to a file, which
 * ColorSchemeModel.FromThemeColorScheme then reads back as XML.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

#pragma warning disable 1591

namespace Microsoft.Office.Core
{
    [ComImport, GuidAttribute("000C03A2-0000-0000-C000-000000000046"), TypeIdentifierAttribute]
    [System.Reflection.DefaultMember("Colors")]
    public interface ThemeColorScheme : _IMsoDispObj, IEnumerable
    {
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ThemeColor Colors([In] MsoThemeColorSchemeIndex Index);

        [DispId(4)]
        void Save([In, MarshalAs(UnmanagedType.BStr)] string FileName);
    }
}


#pragma warning restore 1591
