using System.Configuration;
using AddinExpress.MSO;
using MvvmCross.Platforms.Wpf.Presenters.Attributes;
using garriTra.Helpers.SettingsHelper;
using garriTra.Themes.Extensions.Models;

namespace garriTra.Themes.Extensions.Mvx.Presenters.Attributes
{
    /// <summary>
    /// Marks a view to open in a docked task pane, with its size limits and an optional stored
    /// docking position and size.
    /// </summary>
    public class MetroMvxTaskPanePresentationAttribute : MvxContentPresentationAttribute
    {
        /// <summary>
        /// 是否模态
        /// </summary>
        public bool Modal { get; set; }

        /// <summary>
        /// The restriction for the task pane docking direction
        /// </summary>
        public ADXCTPDockPositionRestrict DockPositionRestrict { get; set; }

        /// <summary>
        /// Returns or sets the default width of the task pane
        /// </summary>
        public int DefaultWidth { get; set; }

        /// <summary>
        /// Returns or sets the default height of the task pane 
        /// </summary>
        public int DefaultHeight { get; set; }

        /// <summary>
        /// Returns or sets the minimum width of the task pane
        /// </summary>
        public int MinimumWidth { get; set; }

        /// <summary>
        /// Returns or sets the minimum height of the task pane 
        /// </summary>
        public int MinimumHeight { get; set; }

        /// <summary>
        /// 设置
        /// </summary>
        public ApplicationSettingsBase SettingsBase { get; set; }

        /// <summary>
        /// 设置Key
        /// </summary>
        public string SettingKey { get; set; }

        /// <summary>
        /// 获取设置
        /// </summary>
        /// <returns></returns>
        public TaskPaneUiSettings GetSetting()
        {
            // Both the settings store and the key are needed; without either, no stored layout
            // exists and callers fall back to the defaults.
            if (SettingsBase != null && SettingKey != null)
            {
                return SettingsHelper.GetJsonSetting<TaskPaneUiSettings>(SettingsBase, SettingKey);
            }
            return null;
        }

        /// <summary>
        /// 保存设置
        /// </summary>
        /// <param name="taskPane"></param>
        public void SaveSetting(CustomTaskPane taskPane)
        {
            // Saving is silently skipped when there is no pane, store or key, so missing
            // configuration never throws here.
            if (taskPane == null  || SettingsBase == null || SettingKey == null) return;
            // Stores the dock position, width and height as one JSON value under SettingKey, which
            // GetSetting later reads back.
            var setting = new TaskPaneUiSettings(taskPane.DockPosition,
                taskPane.Width,
                taskPane.Height);
            SettingsHelper.SetJsonSetting(SettingsBase, SettingKey, setting);
        }

        /// <summary>
        /// Task panes are modal unless a view says otherwise, and start at 300 by 300 when nothing
        /// is stored.
        /// </summary>
        public MetroMvxTaskPanePresentationAttribute()
        {
            Modal = true;

            DefaultWidth = 300;
            DefaultHeight = 300;
        }
    }
}
