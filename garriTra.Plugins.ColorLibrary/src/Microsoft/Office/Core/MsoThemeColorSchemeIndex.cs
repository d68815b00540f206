/*
 * Numbers the twelve theme color slots from 1 to 12. ThemeColorScheme.Colors takes one as its
 * index, and each ColorModel keeps one to record which slot it fills.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace Microsoft.Office.Core
{
    [TypeIdentifierAttribute("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoThemeColorSchemeIndex")]
    public enum MsoThemeColorSchemeIndex
    {
		msoThemeDark1 = 1,
		msoThemeLight1 = 2,
		msoThemeDark2 = 3,
		msoThemeLight2 = 4,
		msoThemeAccent1 = 5,
		msoThemeAccent2 = 6,
		msoThemeAccent3 = 7,
		msoThemeAccent4 = 8,
		msoThemeAccent5 = 9,
		msoThemeAccent6 = 10,
		msoThemeHyperlink = 11,
		msoThemeFollowedHyperlink = 12,
    }
}


#pragma warning restore 1591
