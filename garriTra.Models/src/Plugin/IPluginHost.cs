/*
 * Services the host gives to plugins: the PowerPoint application, client and session, windows and
 * task panes opened and closed through calls shaped like event handlers, resources by key, and a
 * UI refresh for a culture.
 */
using System.Globalization;
using System.Windows;
using garriTra.Models.Session;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;

namespace garriTra.Models.Plugin
{
    public interface IPluginHost
    {
        /// <summary>
        /// Fully qualified because System.Windows, which is also imported, has its own Application
        /// type, so a bare name would be ambiguous.
        /// </summary>
        Microsoft.Office.Interop.PowerPoint.Application Application { get; }
        IClient Client { get; }
        ISession Session { get; }
        Window ShowWindow(object sender, WindowEventArgs e);
        void CloseWindow(object sender, WindowEventArgs e);

        CustomTaskPane ShowCustomTaskPane(object sender, TaskPaneEventArgs e);
        void CloseCustomTaskPane(object sender, TaskPaneEventArgs e);

        void ShowFunction(string pluginId, string methodName);

        object GetResourceByKey(string key);
        void InvalidateControl(string controlId);
        void ActivateTab(string tabId);

        void RefreshUi(CultureInfo cultureInfo);
    }
}
