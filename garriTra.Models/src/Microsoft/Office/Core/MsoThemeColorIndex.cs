/*
 * Office Core theme colour slot numbers, with -2 meaning mixed and 0 meaning no theme colour.
 */
using System.Runtime.InteropServices;
namespace Microsoft.Office.Core
{
	[TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoThemeColorIndex")]
	public enum MsoThemeColorIndex
	{
		msoThemeColorMixed = -2,
		msoNotThemeColor = 0,
		/// <summary>
		/// From here the values run 1 to 12 in step with MsoThemeColorSchemeIndex, which the cast
		/// in OfficeThemeColor relies on.
		/// </summary>
		msoThemeColorDark1,
		msoThemeColorLight1,
		msoThemeColorDark2,
		msoThemeColorLight2,
		msoThemeColorAccent1,
		msoThemeColorAccent2,
		msoThemeColorAccent3,
		msoThemeColorAccent4,
		msoThemeColorAccent5,
		msoThemeColorAccent6,
		msoThemeColorHyperlink,
		msoThemeColorFollowedHyperlink,
		msoThemeColorText1,
		msoThemeColorBackground1,
		msoThemeColorText2,
		msoThemeColorBackground2
	}
}
