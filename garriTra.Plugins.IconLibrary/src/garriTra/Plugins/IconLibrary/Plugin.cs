/*
 * Adds an icon library button to the PowerPoint ribbon and opens or closes the icon library window
 * through the host. It is exported under the IPlugin contract so MEF composition can find it.
 * Shared button state, such as visibility, the current image and the default image, lives in
 * LibraryPlugin; the ribbon callbacks here only read it or update it. Initialize awaits the base
 * setup before it loads the default button bitmap from the host.
 */
using System;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Threading.Tasks;

using garriTra.Models.Plugin;
using garriTra.Plugins.IconLibrary.Properties;
using garriTra.Models.Content;

using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;

namespace garriTra.Plugins.IconLibrary
{
    [Export(typeof(IPlugin))]
    public class Plugin : LibraryPlugin
    {
        #region 属性
        /// <summary>
        /// This ID reaches the base class through RibbonButtonLibraryControlId. The ribbon callback
        /// methods below use it as their name prefix.
        /// </summary>
        private readonly string _controlIdRibbonButtonIconLibrary = "RibbonButtonIconLibrary";
        /// <summary>
        /// 功能区“图标库”按钮控件ID
        /// </summary>
        protected override string RibbonButtonLibraryControlId
        {
            get { return _controlIdRibbonButtonIconLibrary; }
        }

        private readonly ContentType _contentType;
        /// <summary>
        /// 内容类型
        /// </summary>
        protected override ContentType ContentType
        {
            get { return _contentType; }
        }

        /// <summary>
        /// 插件ID
        /// </summary>
        public override string Id
        {
            // This is the same identifier that appears as the suffix of the resource key loaded in
            // Initialize.
            get { return "3807ec75-7fde-4b18-9cca-a14286af4eee"; }
        }

        /// <summary>
        /// 插件名称
        /// </summary>
        public override string Name
        {
            get { return Resources.RibbonButtonIconLibrary_Label; }
        }

        /// <summary>
        /// 插件版本
        /// </summary>
        public override string Version
        {
            get { return "1.0.0"; }
        }
        #endregion

        /// <summary>
        /// 初始化
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();
            // The "as" cast gives null instead of throwing if the resource is missing or is not a
            // Bitmap.
            DefaultRibbonButtonLibraryBitmap = Host.GetResourceByKey("plugin_icon_library_3807ec75-7fde-4b18-9cca-a14286af4eee") as Bitmap;
        }

        /// <summary>
        /// 禁用插件
        /// </summary>
        public override void Disable()
        {
            base.Disable();
            // Only the window type is passed, with no view model type, to close IconLibraryWindow
            // after the base disable.
            Host.CloseWindow(this, new WindowEventArgs(typeof(Windows.IconLibraryWindow), null, true));
        }

        #region 图标库按钮相关回调方法
        /// <summary>
        /// 「图标库」按钮Visible属性回调方法
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public bool RibbonButtonIconLibrary_GetVisible(IRibbonControl control)
        {
            // Returns the visibility state kept by LibraryPlugin, so visibility is changed there.
            return RibbonButtonLibraryVisible;
        }

        /// <summary>
        /// 按钮图案
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public Bitmap RibbonButtonIconLibrary_GetImage(IRibbonControl control)
        {
            return RibbonButtonLibraryBitmap;
        }

        /// <summary>
        /// 「图标库」按钮OnAction事件回调方法
        /// </summary>
        /// <param name="control"></param>
        public void RibbonButtonIconLibrary_OnAction(IRibbonControl control)
        {
            // Puts the default bitmap back on the button before the window opens, replacing any
            // other image the base class set.
            UpdateRibbonButtonLibraryImage(DefaultRibbonButtonLibraryBitmap);
            // Opens IconLibraryWindow with its view model.
            Host.ShowWindow(this, new WindowEventArgs(typeof(Windows.IconLibraryWindow), typeof(ViewModels.IconLibraryViewModel), false));
        }
        #endregion
    }
}
