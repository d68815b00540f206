/*
 * Watermark choices with explicit values 0 to 3: none, text, pattern or image.
 */
namespace garriTra.Plugins.JoinImages.Model.WatermarkSettings
{
    public enum WatermarkSettingKind
    {
        None = 0,

        Text = 1,

        Pattern = 2,

        Image = 3,
    }
}
