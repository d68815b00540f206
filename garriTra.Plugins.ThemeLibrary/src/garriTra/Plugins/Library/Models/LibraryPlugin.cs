/*
 * Base class for library-type plugins that each own one ribbon button and switch its image between
 * a plain bitmap and a hinted copy. The constructor takes the subclass's default bitmap and builds
 * the hinted version once. Enable marks the button visible and subscribes to session content-count
 * changes, and Disable hides it and unsubscribes. On each count change the handler picks the
 * hinted image when the count model holds a count for this plugin's content type. It then
 * invalidates the ribbon control, so the host asks for the button's state again.
 */
using System;
using System.Drawing;
using garriTra.Client.Web.Session;
using garriTra.Helpers.EventHelper;
using garriTra.Helpers.ImageHelper;
using garriTra.Models.Content;
using garriTra.Models.Plugin;

namespace garriTra.Plugins.Library.Models
{
    /// <summary>
    /// 该库类型插件
    /// </summary>
    public abstract class LibraryPlugin : IPlugin
    {
        internal Bitmap _ribbonButtonLibraryBitmap;

        internal bool _ribbonButtonLibraryVisible;

        /// <summary>
        /// The abstract property is read here, before the derived constructor body runs, so a
        /// subclass getter must not depend on fields that its own constructor sets.
        /// </summary>
        internal LibraryPlugin()
        {
            _ribbonButtonLibraryBitmap = DefaultRibbonButtonLibraryBitmap;
            // The null-conditional call leaves the hinted bitmap null when the subclass supplies
            // no default image.
            HintRibbonButtonLibraryBitmap = DefaultRibbonButtonLibraryBitmap?.AddHint();
        }

        #region Properties

        internal abstract string RibbonButtonLibraryControlId { get; }

        internal abstract Bitmap DefaultRibbonButtonLibraryBitmap { get; }

        internal Bitmap HintRibbonButtonLibraryBitmap { get; }

        internal abstract ContentType ContentType { get; }

        #endregion //Properties

        #region IPlugin 成员

        /// <summary>
        /// 功能按钮库名称
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// 版本
        /// </summary>
        public abstract string Version { get; }

        /// <summary>
        /// 排序索引
        /// </summary>
        public abstract int Index { get; }

        /// <summary>
        /// 插件宿主
        /// </summary>
        public virtual IPluginHost Host { get; set; }

        /// <summary>
        /// 初始化
        /// </summary>
        public virtual void Initialize()
        {
            
        }

        /// <summary>
        /// 启用插件
        /// </summary>
        public virtual void Enable()
        {
            _ribbonButtonLibraryVisible = true;

            Session.Instance.ConentCountChanged += Session_ConentCountChanged;
        }

        /// <summary>
        /// 停用插件
        /// </summary>
        public virtual void Disable()
        {
            _ribbonButtonLibraryVisible = false;
            // Invalidating makes the ribbon read the visibility flag again, which is now false.
            Host.Ribbon.InvalidateControl(RibbonButtonLibraryControlId);

            Session.Instance.ConentCountChanged -= Session_ConentCountChanged;
        }

        /// <summary>
        /// 销毁插件
        /// </summary>
        public virtual void Terminate()
        {

        }

        private void Session_ConentCountChanged(object sender, EventArgs<ContentCountModel> e)
        {
            var model = e.Value;
            // For example, if GetCount returns a non-null value for this ContentType, the hinted
            // bitmap is chosen. A null model or a null count falls back to the default bitmap.
            var bitmap = model?.GetCount(ContentType) != null 
                ? HintRibbonButtonLibraryBitmap 
                : DefaultRibbonButtonLibraryBitmap;

            UpdateRibbonButtonLibraryImage(bitmap);
        }

        #endregion //IPlugin 成员

        /// <summary>
        /// Stores the image and then invalidates the control, so the ribbon's next image query
        /// returns it. Host must already be set.
        /// </summary>
        internal void UpdateRibbonButtonLibraryImage(Bitmap bitmap)
        {
            _ribbonButtonLibraryBitmap = bitmap;
            Host.Ribbon.InvalidateControl(RibbonButtonLibraryControlId);
        }
    }
}
