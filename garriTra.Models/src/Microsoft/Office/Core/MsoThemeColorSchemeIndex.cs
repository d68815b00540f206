/*
 * Positions of the twelve colours within a theme colour scheme, numbered from 1 and used to select
 * colours through ThemeColorScheme.Colors.
 */
using System.Runtime.InteropServices;
namespace Microsoft.Office.Core
{
	[TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoThemeColorSchemeIndex")]
	public enum MsoThemeColorSchemeIndex
	{
		msoThemeDark1 = 1,
		msoThemeLight1,
		msoThemeDark2,
		msoThemeLight2,
		msoThemeAccent1,
		msoThemeAccent2,
		msoThemeAccent3,
		msoThemeAccent4,
		msoThemeAccent5,
		msoThemeAccent6,
		msoThemeHyperlink,
		msoThemeFollowedHyperlink
	}
}
