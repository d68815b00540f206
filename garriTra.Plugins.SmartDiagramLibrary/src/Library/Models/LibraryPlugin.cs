/*
 * Base for library plugins whose ribbon button switches between a default bitmap and a hinted
 * copy, depending on whether the session reports a count for the plugin's content type. Enable
 * subscribes to the session's count-changed event and Disable unsubscribes. Each image change
 * stores the bitmap in a field and invalidates the ribbon control so the host re-reads it.
 */
using garriTra.Client.Web.Session;
using garriTra.Helpers.EventHelper;
using garriTra.Helpers.ImageHelper;
using garriTra.Models.Content;
using garriTra.Models.Plugin;
using System;
using System.Drawing;

namespace garriTra.Plugins.Library.Models
{
    public abstract class LibraryPlugin : IPlugin
    {
        internal Bitmap _ribbonButtonLibraryBitmap;
        internal bool _ribbonButtonLibraryVisible;
        internal LibraryPlugin() 
        {
            // Abstract members are called from this constructor, so subclass overrides run before
            // the subclass constructor body.
            this._ribbonButtonLibraryBitmap = this.DefaultRibbonButtonLibraryBitmap;
            // The hinted bitmap stays null when the default is null.
            this.HintRibbonButtonLibraryBitmap = this.DefaultRibbonButtonLibraryBitmap?.AddHint();
        }
        internal abstract string RibbonButtonLibraryControlId { get; }
        internal abstract Bitmap DefaultRibbonButtonLibraryBitmap { get; }
        internal Bitmap HintRibbonButtonLibraryBitmap { get; }
        internal abstract ContentType ContentType { get; }
        public virtual IPluginHost Host { get; set; }
        public abstract string Name { get; }
        public abstract string Version { get; }
        public abstract int Index { get; }
        public virtual void Initialize() { }
        public virtual void Enable()
        {
            this._ribbonButtonLibraryVisible = true;
            Session.Instance.ConentCountChanged += Session_ConentCountChanged;
        }
        public virtual void Disable()
        {
            // Visibility is cleared before invalidation, so the re-read returns the hidden state.
            this._ribbonButtonLibraryVisible = false;
            Host.Ribbon.InvalidateControl(RibbonButtonLibraryControlId);
            Session.Instance.ConentCountChanged -= Session_ConentCountChanged;
        }
        public virtual void Terminate() { }
        private void Session_ConentCountChanged(object sender, EventArgs<ContentCountModel> e)
        {
            // Any count the lookup yields, zero included, selects the hint; only a null Value or
            // count falls back to the default.
            var bitmap = e.Value?.GetCount(this.ContentType) != null ? this.HintRibbonButtonLibraryBitmap : this.DefaultRibbonButtonLibraryBitmap;
            this.UpdateRibbonButtonLibraryImage(bitmap);
        }
        internal void UpdateRibbonButtonLibraryImage(Bitmap bitmap)
        {
            this._ribbonButtonLibraryBitmap = bitmap;
            Host.Ribbon.InvalidateControl(RibbonButtonLibraryControlId);
        }
    }
}
