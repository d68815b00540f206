/*
 * Connects the watermark feature to the Office ribbon. Initialize sets the flag that the ribbon's
 * visibility callback returns. The button's action callback resolves the MvvmCross navigation
 * service and opens AddRemoveWatermarkViewModel. Terminate resolves the same service to close
 * every open instance of that view model. PluginInfos holds the plugin's fixed metadata as
 * constants.
 */
using Microsoft.Office.Core;
using MvvmCross;
using garriTra.Models.Plugin;
using garriTra.Plugins.AddRemoveWatermark.ViewModels;
using garriTra.Theme.Extensions.Mvx.Navigation;
using MvvmCross.Navigation;

namespace garriTra.Plugins.AddRemoveWatermark
{
    public class Plugin : IPlugin
    {
        #region Private Fields

        /// <summary>
        /// Starts false, so the ribbon hides the button until Initialize has run.
        /// </summary>
        private bool _enabled;

        #endregion Private Fields

        #region Public Properties

        public string Id => "garriTra.Plugins.AddRemoveWatermark";

        #endregion Public Properties

        #region Public Methods

        public void Initialize()
        {
            _enabled = true;
        }

        public void Terminate()
        {
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<AddRemoveWatermarkViewModel>();
        }

        #endregion Public Methods

        #region RibbonButtonAddWatermark Methods

        /// <summary>
        /// Called by the ribbon to decide the button's visibility; the control argument is not
        /// read.
        /// </summary>
        public bool RibbonButtonAddRemoveWatermark_GetVisible(IRibbonControl control)
        {
            return _enabled;
        }

        /// <summary>
        /// 添加删除水印
        /// </summary>
        public void RibbonButtonAddRemoveWatermark_OnAction(IRibbonControl control)
        {
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<AddRemoveWatermarkViewModel>();
        }

        #endregion RibbonButtonAddWatermark Methods
    }
}

namespace garriTra.Plugins.AddRemoveWatermark
{
    public class PluginInfos
    {
        /// <summary>
        /// Same string as Plugin.Id.
        /// </summary>
        public const string PluginName = "garriTra.Plugins.AddRemoveWatermark";
        public const string PluginPublisher = "lorneRix";
        public const string PluginVersion = "1.0.0";
        public const string PluginDescription = "lorneRix, Make PowerPoint Design Easy!";
        public const string PluginCopyright = "Copyright © 2016-2019 Example Studio Co., Ltd.";
        public const string PluginIdentifier = "09505612-a8f1-4239-b32b-0a9f475e25bf";
    }
}
