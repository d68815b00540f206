/*
 * Exports the diagram library plugin to the host through MEF under IPlugin, taking its identity
 * from PluginInfos and wiring ribbon callbacks to state kept by LibraryPlugin. Initialize loads
 * the default button bitmap from the host. The ribbon's visibility and image callbacks return the
 * base-class values. OnAction restores that default image and asks the host to show the library
 * window, and Disable closes the same window type. Initialize must run before OnAction, or the
 * image reset uses an unset bitmap.
 */
using System;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Threading.Tasks;
using garriTra.Models.Content;
using garriTra.Models.Plugin;
using garriTra.Plugins.DiagramLibrary.ViewModels;
using garriTra.Plugins.DiagramLibrary.Properties;
using Microsoft.Office.Core;

namespace garriTra.Plugins.DiagramLibrary
{
    [Export(typeof(IPlugin))]
    public class Plugin : LibraryPlugin
    {
        #region Implementation of IPlugin

        public override string Id
        {
            get { return PluginInfos.PluginIndentifier; }
        }

        public override string Name
        {
            get { return Resources.RibbonButtonDiagramLibrary_Label; }
        }

        public override string Version
        {
            get { return PluginInfos.PluginVersion; }
        }

        public override async Task Initialize()
        {
            // The base setup is awaited before the host resource is read.
            await base.Initialize();
            // The 'as' cast leaves the default bitmap null if the resource is missing or is not a
            // Bitmap.
            DefaultRibbonButtonLibraryBitmap = Host.GetResourceByKey(Resources.RibbonButtonDiagramLibrary_Image) as Bitmap;
        }

        public override void Disable()
        {
            base.Disable();
            Host.CloseWindow(this, new WindowEventArgs(typeof(Windows.DiagramLibraryWindow), null, true));
        }

        #endregion

        #region RibbonButtonLibrary

        protected override string RibbonButtonLibraryControlId
        {
            // The base LibraryPlugin uses this id to refer to the ribbon button.
            get { return "ribbonButtonDiagramLibrary"; }
        }

        protected override ContentType ContentType
        {
            // Tells the base class which content type this library serves.
            get { return ContentType.Diagram; }
        }

        public bool RibbonButtonDiagramLibrary_GetVisible(IRibbonControl control)
        {
            return RibbonButtonLibraryVisible;
        }

        public Bitmap RibbonButtonDiagramLibrary_GetImage(IRibbonControl control)
        {
            return RibbonButtonLibraryBitmap;
        }

        public void RibbonButtonDiagramLibrary_OnAction(IRibbonControl control)
        {
            // Puts the button back to its default image before the window opens.
            UpdateRibbonButtonLibraryImage(DefaultRibbonButtonLibraryBitmap);
            // The window type must match the one passed in Disable so the same window gets closed.
            Host.ShowWindow(this, new WindowEventArgs(typeof(Windows.DiagramLibraryWindow), typeof(DiagramLibraryViewModel), false));
        }

        #endregion
    }
}
