/*
 * Exports a picture-library plugin that a MEF container can discover as an IPlugin, supplying the
 * ribbon control id and content type that the LibraryPlugin base class works with. Initialize
 * awaits the base setup first and only then loads the default button bitmap through the host. The
 * ribbon callbacks report the visibility flag and the current bitmap held by the base class.
 * Clicking the button resets that bitmap to the default and asks the host to show the picture
 * library window with its view, and Disable closes that window after the base disable runs.
 */
using garriTra.Models.Content;
using garriTra.Models;
using garriTra.Models.Plugin;
using Microsoft.Office.Core;
using System;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Threading.Tasks;

namespace garriTra.Plugins.PictureLibrary
{
    /// <summary>
    /// Publishes the class under the IPlugin contract, so a container importing IPlugin can
    /// discover and create it without a direct reference.
    /// </summary>
    [Export(typeof(IPlugin))]
 
    public class Plugin : LibraryPlugin
    {
        /// <summary>
        /// Uses the same prefix as the RibbonButtonPictureLibrary_* callback methods below.
        /// </summary>
        private readonly string _ribbonButtonLibraryControlId = "RibbonButtonPictureLibrary";// Ribbon中库按钮的控件标识
        /// <summary>
        /// Returned by the ContentType override, so the base class handles picture content.
        /// </summary>
        private readonly ContentType _contentType = ContentType.Picture; // 当前库插件的类型

        #region 覆盖从父类中继承的属性
        protected override string RibbonButtonLibraryControlId
        {
            get
            {
                return _ribbonButtonLibraryControlId;
            }
        }

        protected override ContentType ContentType
        {
            get
            {
                return _contentType;
            }
        }
        #endregion

        #region 实现IPlugin接口定义的属性
        // 实现Id属性，用于获取插件标识
        public override string Id
        {
            // Reads the constant from PluginInfos, so the identifier has a single source.
            get { return PluginInfos.PluginIndentifier; }
        }

        // 实现Name属性，用于获取插件名称
        public override string Name
        {
            // Comes from the resource file, so the name shown follows the button label resource.
            get { return Properties.Resources.RibbonButtonPictureLibrary_Label; }
        }

        // 实现Version属性，用于获取插件版本号
        public override string Version
        {
            get { return PluginInfos.PluginVersion; }
        }
        #endregion

        #region 覆盖IPlugin接口定义的方法及从父类继承的方法
        // 插件的初始化工作
        public override async Task Initialize()
        {
            // 先调用父类，完成一些插件通用的初始化工作
            await base.Initialize();

            // 然后初始化插件独有的一些设置
            this.DefaultRibbonButtonLibraryBitmap = base.Host.GetResourceByKey("Resources.RibbonPictureLibrary.jpg") as Bitmap;
        }

        // 禁用插件
        public override void Disable()
        {
            // 先调用父类，完成一些插件通用的禁用操作
            base.Disable();

            // 关闭插件可能已经打开的窗口
            base.Host.CloseWindow(this, new WindowEventArgs(typeof(Windows.PictureLibraryWindow), null, true));
        }
        #endregion

        #region Ribbon按钮回调方法
        // 动态控制是否在Ribbon上显示插件按钮
        public bool RibbonButtonPictureLibrary_GetVisible(IRibbonControl control)
        {
            // RibbonButtonLibraryVisible属性用于控制按钮是否显示
            return this.RibbonButtonLibraryVisible;
        }

        // 设置Ribbon按钮上显示的图标
        public Bitmap RibbonButtonPictureLibrary_GetImage(IRibbonControl control)
        {
            // Returns whatever bitmap the base currently holds. OnAction restores it to the
            // default bitmap loaded in Initialize.
            return this.RibbonButtonLibraryBitmap;  // 返回当前按钮上显示的图片数据
        }

        // 标准的按钮回调方法，点击Ribbon上的插件按钮将激活该方法
        public void RibbonButtonPictureLibrary_OnAction(IRibbonControl control)
        {
            // 更改Ribbon上当前按钮显示为初始加载时的状态
            base.UpdateRibbonButtonLibraryImage(base.DefaultRibbonButtonLibraryBitmap);        

            // 激活插件对应的窗口
            base.Host.ShowWindow(this, new WindowEventArgs(typeof(Windows.PictureLibraryWindow), typeof(Views.PictureLibraryView), false));
        }
        #endregion
    }
}
