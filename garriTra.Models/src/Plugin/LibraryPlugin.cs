/*
 * Drives one ribbon button per plugin, whose image switches between a default bitmap and a hinted
 * copy depending on whether the client reports content of the plugin's content type. Subclasses
 * supply the control id, the content type and the default bitmap, and setting that bitmap derives
 * the hinted copy. Enable shows the button and subscribes to content count changes, and Disable
 * hides it and unsubscribes. Each visibility or image change is stored in a protected field first,
 * and then the host is asked to invalidate the control.
 */
using System.ComponentModel.Composition;
using System.Drawing;

namespace garriTra.Models.Plugin
{
    using garriTra.Helpers.ImageHelper;
    using garriTra.Models.Content;
    using garriTra.Models.Event;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Provide a base class for implementing a library plugin.
    /// </summary>
    public abstract class LibraryPlugin : IPlugin
    {
        protected abstract string RibbonButtonLibraryControlId { get; }

        protected abstract ContentType ContentType { get; }

        /// <summary>
        /// Holds the image currently chosen for the button; within this class it is written only by
        /// UpdateRibbonButtonLibraryImage.
        /// </summary>
        protected Bitmap RibbonButtonLibraryBitmap;

        protected bool RibbonButtonLibraryVisible;

        private Bitmap _defaultRibbonButtonLibraryBitmap;

        private Bitmap _hintRibbonButtonLibraryBitmap;

        private IPluginHost _host;

        public abstract string Id { get; }

        public abstract string Name { get; }

        public abstract string Version { get; }

        protected Bitmap DefaultRibbonButtonLibraryBitmap
        {
            get
            {
                return _defaultRibbonButtonLibraryBitmap;
            }
            set
            {
                _defaultRibbonButtonLibraryBitmap = value;
                // A null default gives a null hint, so a later positive count also shows no image.
                // Setting the default always displays it, whatever the current count, and Host
                // must already be set or the invalidate call throws NullReferenceException.
                HintRibbonButtonLibraryBitmap = _defaultRibbonButtonLibraryBitmap == null 
                    ? null 
                    : BitmapHelper.AddHint(_defaultRibbonButtonLibraryBitmap);
                UpdateRibbonButtonLibraryImage(_defaultRibbonButtonLibraryBitmap);
            }
        }

        protected Bitmap HintRibbonButtonLibraryBitmap
        {
            get
            {
                return _hintRibbonButtonLibraryBitmap;
            }
            private set
            {
                _hintRibbonButtonLibraryBitmap = value;
            }
        }

        #region IPlugin

        /// <summary>
        /// MEF fills this during composition, and Enable, Disable and the image update all
        /// dereference it.
        /// </summary>
        [Import(typeof(IPluginHost))]
        public virtual IPluginHost Host
        {
            get { return _host; }
            set { _host = value; }
        }

        public virtual Task Initialize() { return Task.CompletedTask; }

        public virtual void Enable()
        {
            RibbonButtonLibraryVisible = true;
            Host.InvalidateControl(RibbonButtonLibraryControlId);
            // Each Enable adds one subscription and each Disable removes one, so the two calls are
            // meant to alternate.
            Host.Client.ContentCountChanged += OnContentCountChanged;
        }

        public virtual void Disable()
        {
            RibbonButtonLibraryVisible = false;
            Host.InvalidateControl(RibbonButtonLibraryControlId);
            Host.Client.ContentCountChanged -= OnContentCountChanged;
        }

        public virtual Task Terminate() { return Task.CompletedTask; }

        #endregion IPlugin

        #region Private Methods

        private void OnContentCountChanged(object sender, EventArgs<ContentCountModel> e)
        {
            var contentCount = e.Value;
            // A positive count for this plugin's content type selects the hint image.
            // A null model, or a null or zero count for the type, shows the default.
            var bitmap = contentCount != null && contentCount.GetCount(ContentType) > 0
                ? HintRibbonButtonLibraryBitmap
                : DefaultRibbonButtonLibraryBitmap;
            UpdateRibbonButtonLibraryImage(bitmap);
        }

        protected void UpdateRibbonButtonLibraryImage(Bitmap bitmap)
        {
            // The field is assigned before the host is told, so anything that reads it after the
            // invalidation sees the new image.
            RibbonButtonLibraryBitmap = bitmap;
            Host.InvalidateControl(RibbonButtonLibraryControlId);
        }

        #endregion Private Methods
    }
}
