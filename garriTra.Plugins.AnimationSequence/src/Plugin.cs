/*
 * MEF-exported plugin whose host is injected through Host, which must be set before Enable,
 * Disable or the button click run. Enable and Disable flip a flag and ask the host to invalidate
 * the ribbon button so its visibility callback is queried again. Clicking the button opens the
 * animation-sequence window with its view.
 */
using Microsoft.Office.Core;
using System;
using System.ComponentModel.Composition;
using System.Windows;

using garriTra.Models.Plugin;
using garriTra.Controls.Converters;

namespace garriTra.Plugins.AnimationSequence
{
    [Export(typeof(IPlugin))]
    public class Plugin: IPlugin
    {
        #region 宿主程序

        [Import(typeof(IPluginHost))]
        public IPluginHost Host { get; set; }

        #endregion

        #region 插件信息

        /// <summary>
        /// Same value as PluginInfos.PluginIndentifier.
        /// </summary>
        public string Id { get { return "907165b5-ddb7-46b4-8f78-0ce56ea50a2e"; } }
        public string Name { get { return Properties.Resources.RibbonButtonAnimationSequence_Label; } }
        public string Version { get { return "1.0.0"; } }

        #endregion

        #region 生命周期

        public void Initialize()
        {
        }

        /// <summary>
        /// Backs the button's visibility; it stays false, hiding the button, until Enable is
        /// called.
        /// </summary>
        bool isEnabled;

        public void Enable()
        {
            isEnabled = true;

            // Uses the same control name that prefixes the ribbon callbacks below.
            Host.InvalidateControl("RibbonButtonAnimationSequence");
        }

        public void Disable()
        {
            isEnabled = false;

            Host.InvalidateControl("RibbonButtonAnimationSequence");
        }

        public void Terminate()
        {
        }

        #endregion

        #region 功能区按钮：

        /// <summary>
        /// 设置按钮是否显示
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public bool RibbonButtonAnimationSequence_GetVisible(IRibbonControl control)
        {
            return isEnabled;
        }

        /// <summary>
        /// 按钮的实现
        /// </summary>
        /// <param name="control"></param>
        public void RibbonButtonAnimationSequence_OnAction(IRibbonControl control)
        {
            Host.ShowWindow(this, new WindowEventArgs(typeof(Windows.AnimationSequenceWindow), typeof(Views.AnimationSequenceView), true));
        }

        #endregion
    }
}
