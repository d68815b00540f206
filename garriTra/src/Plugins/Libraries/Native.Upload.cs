/*
 * Declares slide-specific apply and upload config records inside the partial Native class.
 */
using garriTra.Plugins.Libraries.Shared;

namespace garriTra.Plugins.Libraries;

public partial class Native
{
    public partial record SlideApplyConfig : ApplyConfig
    {
    }

    /// <summary>
    /// Passes a fixed string to the base constructor and keeps SlideIds on this record.
    /// </summary>
    public record SlideUploadConfig(int[] SlideIds) : UploadConfig(@"lorneRixPPT")
    {
    }
}
