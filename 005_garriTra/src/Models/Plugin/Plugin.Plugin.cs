using AddinExpress.MSO;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;

namespace garriTra.Models.Plugin
{
    /// <summary>
    /// Disposable; it holds the add-in module, the PowerPoint application and the plugin list.
    /// </summary>
    public interface IAddin : IDisposable
    {
        ADXAddinModule Instance { get; }

        Application Application { get; }

        IRibbonUI Ribbon { get; }

        ADXPowerPointAppEvents AppEvents { get; }

        ADXKeyboardShortcut KeyboardShortcut { get; }

        List<IPlugin> Plugins { get; }
    }
}
