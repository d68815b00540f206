/*
 * Three kinds of Office color; ThemeColor is the zero default.
 */
namespace garriTra.Models.OfficeColor
{
	public enum OfficeColorType
	{
		ThemeColor,
		RecentColor,
		StandardColor
	}
}
