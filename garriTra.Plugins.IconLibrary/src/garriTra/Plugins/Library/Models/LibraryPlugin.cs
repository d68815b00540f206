/*
 * Base for library plugins that keeps the image shown on the library ribbon button in step with
 * the session's content counts. The constructor stores the default bitmap and a hinted copy of it;
 * Enable subscribes to the session's count-changed event and Disable unsubscribes. Each count
 * change picks one of the two bitmaps, stores it and invalidates the ribbon control so the ribbon
 * reads the image again. Host must be assigned before Disable or any count change, since both use
 * Host.Ribbon.
 */
using garriTra.Client.Web.Session;
using garriTra.Helpers.EventHelper;
using garriTra.Helpers.ImageHelper;
using garriTra.Models.Content;
using garriTra.Models.Plugin;
using System.Drawing;

namespace garriTra.Plugins.Library.Models
{
    /// <summary>
    /// 素材库插件基类
    /// </summary>
    public abstract class LibraryPlugin : IPlugin
    {
        internal Bitmap _ribbonButtonLibraryBitmap;
        internal bool _ribbonButtonLibraryVisible;

        /// <summary>
        /// 素材库功能按钮的ControlId
        /// </summary>
        internal abstract string RibbonButtonLibraryControlId { get; }
        /// <summary>
        /// 素材库功能按钮的默认图片
        /// </summary>
        internal abstract Bitmap DefaultRibbonButtonLibraryBitmap { get; }
        /// <summary>
        /// 素材库的内容类型
        /// </summary>
        internal abstract ContentType ContentType { get; }

        /// <summary>
        /// 插件名称
        /// </summary>
        public abstract string Name { get; }
        /// <summary>
        /// 插件版本
        /// </summary>
        public abstract string Version { get; }
        /// <summary>
        /// 插件执行顺序
        /// </summary>
        public abstract int Index { get; }


        /// <summary>
        /// DefaultRibbonButtonLibraryBitmap is abstract and read here, so the derived override runs
        /// before the derived constructor body and must not depend on fields set there. A null
        /// default leaves the hint bitmap null too.
        /// </summary>
        internal LibraryPlugin()
        {
            _ribbonButtonLibraryBitmap = DefaultRibbonButtonLibraryBitmap;
            HintRibbonButtonLibraryBitmap = DefaultRibbonButtonLibraryBitmap?.AddHint();
        }
        internal Bitmap HintRibbonButtonLibraryBitmap { get; }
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
        /// 禁用插件
        /// </summary>
        public virtual void Disable()
        {
            _ribbonButtonLibraryVisible = false;
            Host.Ribbon.InvalidateControl(RibbonButtonLibraryControlId);
            Session.Instance.ConentCountChanged -= Session_ConentCountChanged;
        }
        /// <summary>
        /// 结束
        /// </summary>
        public virtual void Terminate()
        {

        }

        private void Session_ConentCountChanged(object sender, EventArgs<ContentCountModel> e)
        {
            // Any count for ContentType, zero included, selects the hint bitmap; a null e.Value or
            // a count without a value falls back to the default.
            var bitmap = e.Value?.GetCount(ContentType).HasValue == true ? HintRibbonButtonLibraryBitmap : DefaultRibbonButtonLibraryBitmap;
            UpdateRibbonButtonLibraryImage(bitmap);
        }
        internal void UpdateRibbonButtonLibraryImage(Bitmap bitmap)
        {
            _ribbonButtonLibraryBitmap = bitmap;
            Host.Ribbon.InvalidateControl(RibbonButtonLibraryControlId);
        }
    }
}
