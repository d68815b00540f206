/*
 * Contract for the PowerPoint add-in host, exposing the add-in module, Office application, ribbon,
 * events, shortcuts, task panes, loaded plugins and resources. PluginsHelper searches its Plugins
 * list. Implementers own these resources and release them on Dispose.
 */
using System;
using AddinExpress.MSO;
using AddinExpress.PP;
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;

namespace garriTra.Models.Plugin
{
    public interface IAddin : IDisposable
    {
        ADXAddinModule Instance { get; }

        Application Application { get; }

        IRibbonUI Ribbon { get; }

        ADXPowerPointAppEvents AppEvents { get; }

        ADXKeyboardShortcut KeyboardShortcut { get; }

        ADXPowerPointTaskPanesManager TaskPanesManager { get; }

        List<IPlugin> Plugins { get; }

        Dictionary<string, object> AssemblyResources { get; }
    }
}
