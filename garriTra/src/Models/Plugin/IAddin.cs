using AddinExpress.MSO;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;

namespace garriTra.Models.Plugin
{
    /// <summary>
    /// Disposable; it holds the add-in module, the PowerPoint application and the plugin list.
    /// App, PowerPoint, PowerPointApp, PowerpointApp, PpApp, ApplicationObject and Context are the
    /// names its users give the same Application.
    /// </summary>
    public interface IAddin : IDisposable
    {
        ADXAddinModule Instance { get; }

        Application Application { get; }

        Application App { get; }

        Application PowerPoint { get; }

        Application PowerPointApp { get; }

        Application PowerpointApp { get; }

        Application PpApp { get; }

        Application ApplicationObject { get; }

        Application Context { get; }

        /// <summary>
        /// The add-in module as the host sees it, the same object as Instance; its CTPFactory is
        /// read by reflection.
        /// </summary>
        IAddinModule Module { get; }

        /// <summary>
        /// The add-in module, for its keyboard and window events.
        /// </summary>
        ADXAddinModule ActiveApplication { get; }

        ADXAddinModule Host { get; }

        IRibbonUI Ribbon { get; }

        IRibbonUI RibbonUI { get; }

        ADXPowerPointAppEvents AppEvents { get; }

        ADXKeyboardShortcut KeyboardShortcut { get; }

        /// <summary>
        /// The add-in's PowerPoint task panes (AddinExpress panes docked in PowerPoint's windows).
        /// </summary>
        AddinExpress.PP.ADXPowerPointTaskPanesManager TaskPanesManager { get; }

        /// <summary>
        /// The window the add-in's task panes are hosted in.
        /// </summary>
        IAdxHostWindow BindingAdxHostWindow { get; }

        /// <summary>
        /// PowerPoint's version, the same as Module.Version.
        /// </summary>
        garriTra.Helpers.ApplicationHelper.Version Version { get; }

        /// <summary>
        /// Major version of the Windows the host runs on.
        /// </summary>
        int ActiveWindowsVersion { get; }

        /// <summary>
        /// Version of the add-in core; it names the browser engine's data folders.
        /// </summary>
        int AppCoreVersion { get; }

        DocumentWindow Document { get; }

        Selection Selection { get; }

        DocumentWindow GetActiveWindow();

        List<IPlugin> Plugins { get; }

        /// <summary>
        /// Builds T through the IoC container, filling its constructor from registered types.
        /// </summary>
        T IoCConstruct<T>() where T : class;
    }

    /// <summary>
    /// The add-in module's host name and versions.
    /// </summary>
    public interface IAddinModule
    {
        string HostName { get; }

        int HostMajorVersion { get; }

        garriTra.Helpers.ApplicationHelper.Version Version { get; }
    }

    /// <summary>
    /// Raises ADXPaneDestroy(sender, control, inDocument) when a task pane of the window closes.
    /// </summary>
    public interface IAdxHostWindow
    {
        event System.Action<object, object, object> ADXPaneDestroy;
    }
}
