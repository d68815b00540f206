using garriTra.Controls.Properties;
using MahApps.Metro.Controls.Dialogs;

namespace garriTra.Controls.Helpers.DialogCoordinatorHelper
{
    /// <summary>
    /// 对话框通用设置
    /// </summary>
    public static class DialogCoordinatorHelper
    {
        /// <summary>
        /// Returns the given settings, or new ones when none are given. New settings get the
        /// resource captions for both buttons; given settings get them only when
        /// overwriteButtonText is true, so callers passing false keep their own captions.
        /// </summary>
        public static MetroDialogSettings GetNormalMetroDialogSettings(MetroDialogSettings settings = null, bool overwriteButtonText = true)
        {
            if (settings != null && !overwriteButtonText)
            {
                return settings;
            }
            if (settings == null)
            {
                settings = new MetroDialogSettings();
            }
            settings.AffirmativeButtonText = Resources.OK;
            settings.NegativeButtonText = Resources.Cancel;
            return settings;
        }
    }
}
