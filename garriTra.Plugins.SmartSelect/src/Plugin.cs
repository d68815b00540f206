/*
 * Connects Smart Select to the ribbon. Initialize sets the flag that the button's visibility
 * callback returns, and a click opens the Smart Select dialog through MvvmCross navigation.
 * Terminate closes every open instance of that dialog.
 */
using garriTra.Models.Plugin;
using garriTra.Plugins.SmartSelect.ViewModels;
using garriTra.Theme.Extensions.Mvx.Navigation;
using MvvmCross;
using MvvmCross.Navigation;
using Microsoft.Office.Core;

namespace garriTra.Plugins.SmartSelect
{
    public class Plugin : IPlugin
    {
        private bool isEnabled;

        public string Id => "garriTra.Plugins.SmartSelect";

        public void Initialize()
        {
            isEnabled = true;
        }

        public void Terminate()
        {
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<SmartSelectViewModel>().ConfigureAwait(false);
        }

        #region ribbon support
        /// <summary>
        /// Returns false until Initialize has run.
        /// </summary>
        public bool RibbonButtonSmartSelect_GetVisible(IRibbonControl control)
        {
            return isEnabled;
        }

        public void RibbonButtonSmartSelect_OnAction(IRibbonControl control)
        {
            Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                .Navigate<SmartSelectViewModel>();
        }
        #endregion
    }
}
