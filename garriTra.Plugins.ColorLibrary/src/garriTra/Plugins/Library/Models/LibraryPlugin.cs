/*
 * Base for library plugins whose ribbon button image switches between a default bitmap and a
 * hinted copy made with AddHint. Enable marks the button visible and subscribes to the session's
 * content count event. Each event picks the hinted image when the count for this plugin's
 * ContentType is non-null, stores it and asks the host ribbon to redraw the control. Disable hides
 * the button, redraws it and unsubscribes.
 */
using System;
using System.Drawing;
using garriTra.Client.Web.Session;
using garriTra.Helpers.ImageHelper;
using garriTra.Models.Content;
using garriTra.Models.Plugin;

namespace garriTra.Plugins.Library.Models
{
    public abstract class LibraryPlugin : IPlugin
    {
        internal Bitmap HintRibbonButtonLibraryBitmap { get; }
        internal Bitmap _ribbonButtonLibraryBitmap;
        internal bool _ribbonButtonLibraryVisible; 

        internal abstract string RibbonButtonLibraryControlId { get; }
        internal abstract Bitmap DefaultRibbonButtonLibraryBitmap { get; }
        internal abstract ContentType ContentType { get; }

        public abstract string Name { get; }
        public abstract string Version { get; }
        public abstract int Index { get; }

        /// <summary>
        /// The abstract bitmap is read here in the base constructor, so a derived override runs
        /// before the derived constructor body and must not depend on fields that body sets. A null
        /// default leaves the hint null too.
        /// </summary>
        internal LibraryPlugin()
        {
            _ribbonButtonLibraryBitmap = DefaultRibbonButtonLibraryBitmap;
            HintRibbonButtonLibraryBitmap = (DefaultRibbonButtonLibraryBitmap) ?.AddHint();
        }

        public virtual IPluginHost Host { get; set; }

        public virtual void Initialize()
        {
        }

        public virtual void Enable()
        {
            _ribbonButtonLibraryVisible = true;
            Session.Instance.ConentCountChanged += Session_ConentCountChanged;
        }

        public virtual void Disable()
        {
            _ribbonButtonLibraryVisible = false;
            // Host must already be set before Disable runs, because the ribbon is reached through
            // it.
            Host.Ribbon.InvalidateControl(RibbonButtonLibraryControlId);
            Session.Instance.ConentCountChanged -= Session_ConentCountChanged;
        }

        public virtual void Terminate()
        {
        }

        private void Session_ConentCountChanged(object sender, Helpers.EventHelper.EventArgs<ContentCountModel> e)
        {
            var bitmap = e.Value?.GetCount(ContentType) != null ? this.HintRibbonButtonLibraryBitmap : this.DefaultRibbonButtonLibraryBitmap;
            this.UpdateRibbonButtonLibraryImage(bitmap);
        }

        internal void UpdateRibbonButtonLibraryImage(Bitmap bitmap)
        {
            this._ribbonButtonLibraryBitmap = bitmap;
            Host.Ribbon.InvalidateControl(RibbonButtonLibraryControlId);
        }
    }
}
