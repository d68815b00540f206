/*
 * Registers a ribbon plugin through MEF and ties one ribbon button to a file-size analysis window;
 * the host is supplied by import. Enable and Disable set a flag that the button's visibility
 * callback returns. They then ask the host to invalidate TabMain so the change can show, and
 * Disable also closes the window.
 */
using garriTra.Models.Plugin;
using System;
using System.ComponentModel.Composition;
using System.Windows;

namespace garriTra.Plugins.FileSizeAnalysis
{
    [Export(typeof(IPlugin))]
    public class Plugin : IPlugin
    {
        /// <summary>
        /// Starts false, so the button stays hidden until Enable runs.
        /// </summary>
        private bool _State;

        [Import(typeof(IPluginHost))]
        public IPluginHost Host { get; set; }

        public string Id { get => PluginInfos.PluginIndentifier; }

        public string Name { get => Properties.Resources.RibbonButtonFileSizeAnalysis_Label; }

        public string Version { get => PluginInfos.PluginVersion; }

        public void Initialize()
        {
        }

        public void Enable()
        {
            _State = true;
            Host.InvalidateControl("TabMain");
        }

        public void Disable()
        {
            _State = false;
            Host.InvalidateControl("TabMain");
            Host.CloseWindow(this, new WindowEventArgs(typeof(Windows.FileSizeAnalysisWindow), null, true));
        }

        public void Terminate()
        {
        }

        public void RibbonButtonFileSizeAnalysis_OnAction(Microsoft.Office.Core.IRibbonControl control)
        {
            // The host receives both the window type and the view type to place in it.
            Host.ShowWindow(this, new WindowEventArgs(typeof(Windows.FileSizeAnalysisWindow), typeof(Views.FileSizeAnalysisView), true));
        }

        public bool RibbonButtonFileSizeAnalysis_GetVisible(Microsoft.Office.Core.IRibbonControl control)
        {
            return _State;
        }
    }
}
