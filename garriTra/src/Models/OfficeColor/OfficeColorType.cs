/*
 * Office color categories (theme, recent, standard); ThemeColor is 0, the default.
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
