/*
 * Exports a plugin through MEF that adds a ribbon button for opening a file analytics tool window.
 * Enable and Disable switch a visibility flag, then ask the host to invalidate the button so its
 * visibility callback runs again. Disable also closes the window. The imported Host must be set
 * before Enable, Disable or the button action run, because they call it.
 */
using System;
using System.ComponentModel.Composition;
using garriTra.Helpers;
using garriTra.Models.Plugin;
using garriTra.Plugins.FileAnalytics.Windows;

namespace garriTra.Plugins.FileAnalytics
{
    [Export(typeof(IPlugin))]
    public class Plugin:IPlugin
    {
        /// <summary>
        /// Read by the visibility callback; false until Enable runs, so the button starts hidden.
        /// </summary>
        private bool _Visible;

        /// <summary>
        /// 插件宿主
        /// </summary>
        [Import(typeof(IPluginHost))]
        public IPluginHost Host { get; set; }

        /// <summary>
        /// 插件唯一标识
        /// </summary>
        public string Id
        {
            get { return "FileAnalytics"; }
        }

        /// <summary>
        /// 插件名称
        /// </summary>
        public string Name
        {
            get { return Properties.Resources.RibbonButtonFileAnalytics_Label; }
        }

        /// <summary>
        /// 插件版本
        /// </summary>
        public string Version
        {
            get { return "1.0.0"; }
        }

        /// <summary>
        /// 插件初始化
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// 启用插件
        /// </summary>
        public void Enable()
        {
            _Visible = true;
            // nameof keeps the string given to the host matched to the callback if it is renamed;
            // the flag is set first so a re-query sees the new value.
            Host.InvalidateControl(nameof(RibbonButtonFileAnalytics_GetVisible));
        }

        /// <summary>
        /// 禁用插件
        /// </summary>
        public void Disable()
        {
            _Visible = false;
            Host.InvalidateControl(nameof(RibbonButtonFileAnalytics_GetVisible));

            // Closes the same window type that the button action opens, so disabling the plugin
            // leaves no window behind.
            Host.CloseWindow(this, new WindowEventArgs(typeof(FileAnalyticsWindow), null, true));
        }

        /// <summary>
        /// 释放插件占用的资源
        /// </summary>
        public void Terminate()
        {
        }

        public void RibbonButtonFileAnalytics_OnAction(Microsoft.Office.Core.IRibbonControl control)
        {
            // Hands the host both the window type and the view type to show.
            Host.ShowWindow(this, new WindowEventArgs(typeof(FileAnalyticsWindow), typeof(Views.FileAnalyticsView), true));
        }

        /// <summary>
        /// Ribbon visibility callback, returning whatever Enable or Disable last set.
        /// </summary>
        public bool RibbonButtonFileAnalytics_GetVisible(Microsoft.Office.Core.IRibbonControl control)
        {
            return _Visible;
        }
    }
}
