/*
 * Immutable record holding one integer HWnd, with value-based equality.
 */
namespace garriTra.Models.Client
{
    public record BrowserHWndConfig(int HWnd);
}
