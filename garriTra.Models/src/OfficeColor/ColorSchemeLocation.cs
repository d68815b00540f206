/*
 * Three scheme locations; Custom is the zero default.
 */
namespace garriTra.Models.OfficeColor
{
    public enum ColorSchemeLocation
    {
        Custom,
        Office,
        Online
    }
}
