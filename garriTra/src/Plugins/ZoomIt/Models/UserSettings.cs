/*
 * Holds one saved ZoomIt preference: whether the instruction dialog should be skipped. Each
 * constructor sets it explicitly, and the parameterless one sets false.
 */
using System.ComponentModel;

namespace garriTra.Plugins.ZoomIt.Models
{
    public class UserSettings
    {
        #region ctor

        public UserSettings()
        {
            DoNotShowNextTime = false;
        }

       
        public UserSettings(bool isDonNotDisplay)
        {
            DoNotShowNextTime = isDonNotDisplay;
        }

        #endregion

        #region Properties

        /// <summary>
        /// DefaultValue only marks false as the default; it does not assign it.
        /// </summary>
        [DefaultValue(false)]
        public bool DoNotShowNextTime { get; set; }

        #endregion
    }
}
