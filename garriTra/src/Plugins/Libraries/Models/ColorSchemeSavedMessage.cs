using garriTra.Models.OfficeColor;
using MvvmCross.Plugin.Messenger;

namespace garriTra.Plugins.Libraries.Models
{
    /// <summary>
    /// 配色方案编辑器保存了一个方案
    /// </summary>
    public class ColorSchemeSavedMessage : MvxMessage
    {
        public ColorSchemeSavedMessage(object sender, OfficeColorScheme colorScheme) : base(sender)
        {
            ColorScheme = colorScheme;
        }

        /// <summary>
        /// Fixed at construction; subscribers receive the scheme that was saved.
        /// </summary>
        public OfficeColorScheme ColorScheme { get; }
    }
}
