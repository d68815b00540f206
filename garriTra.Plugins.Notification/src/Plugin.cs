/*
 * Turns each bulletin the host client raises into an entry in BulletinHelper's queue, and adds a
 * ribbon button that opens the notifications window. MEF creates the class through its IPlugin
 * export and fills Host through [Import], so Host must be set before Enable runs. Enable starts
 * the helper, sets the flag that the ribbon's GetVisible callback reads, and then subscribes to
 * the client. Disable undoes the same three steps. Initialize and Terminate finish at once and do
 * nothing.
 */
using garriTra.Controls.Models;
using garriTra.Helpers.Converters;
using garriTra.Models.Event;
using garriTra.Models.Plugin;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Resources;
using System.Threading.Tasks;
using System.Windows;

namespace garriTra.Plugins.Notification
{
    [Export(typeof(IPlugin))]
    public class Plugin : IPlugin
    {
        /// <summary>
        /// 插件宿主
        /// </summary>
        [Import]
        public IPluginHost Host { get; set; }

        /// <summary>
        /// 插件ID
        /// </summary>
        public string Id
        {
            get { return PluginInfos.PluginIndentifier; }
        }

        /// <summary>
        /// 插件名称
        /// </summary>
        public string Name
        {
            get { return garriTra.Plugins.Notification.Properties.Resources.RibbonButtonNotification_Label; }
        }

        /// <summary>
        /// 插件版本
        /// </summary>
        public string Version
        {
            get { return PluginInfos.PluginVersion; }
        }

        /// <summary>
        /// 插件图标
        /// </summary>
        private Bitmap _image16 = null;

        /// <summary>
        /// 插件可见性
        /// </summary>
        private bool _visible = false;

        /// <summary>
        /// 初始化事件
        /// </summary>
        public Task Initialize()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// 启用事件
        /// </summary>
        public void Enable()
        {
            // 初始化助手
            Helpers.BulletinHelper.Initialize(Host);
            // This flag changes only in Enable and Disable, so the ribbon button shows only while
            // the plugin is enabled.
            _visible = true;
            // 监听消息事件
            Host.Client.BulletinReceived += Client_BulletinReceived;
        }

        /// <summary>
        /// 禁用事件
        /// </summary>
        public void Disable()
        {
            // 销毁助手
            Helpers.BulletinHelper.Dispose();
            _visible = false;
            // 取消监听消息事件
            Host.Client.BulletinReceived -= Client_BulletinReceived;
        }

        /// <summary>
        /// 终结事件
        /// </summary>
        public Task Terminate()
        {
            return Task.CompletedTask;
        }

        #region IRibbonControl Events
        /// <summary>
        /// 功能区按钮执行后操作
        /// </summary>
        /// <param name="control"></param>
        public void RibbonButtonNotification_OnAction(Microsoft.Office.Core.IRibbonControl control)
        {
            // 设置加载的Window及ViewModel类型
            Host.ShowWindow(this, new WindowEventArgs(typeof(Windows.MetroNotificationsWindow), typeof(ViewModels.NotificationsViewModel), false));
        }

        public bool RibbonButtonNotification_GetVisible(Microsoft.Office.Core.IRibbonControl control)
        {
            return _visible;
        }

        public Bitmap RibbonButtonNotification_GetImage(Microsoft.Office.Core.IRibbonControl control)
        {
            return _image16;
        }
        #endregion

        #region Events
        /// <summary>
        /// Runs once per bulletin while the plugin is enabled. The item is only queued here and is
        /// not shown directly.
        /// </summary>
        private void Client_BulletinReceived(object sender, EventArgs<Models.Bulletin.ItemModel> e)
        {
            Helpers.BulletinHelper.EnqueueBulletin(e.Value);
        }
        #endregion
    }
}
