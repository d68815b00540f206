/*
 * Adds a uniform-font window to the Office ribbon. The button's action callback opens
 * UniformFontViewModel through the MvvmCross navigation service taken from the IoC container. Its
 * label callback reads localized text, and Terminate closes every open window of that view model.
 */
using garriTra.Models.Plugin;
using garriTra.Themes.Extensions.Mvx.Navigation;
using MvvmCross;
using MvvmCross.Navigation;
using System.Threading.Tasks;
using Microsoft.Office.Core;
using garriTra.Plugins.UniformFont.ViewModels;

namespace garriTra.Plugins.UniformFont
{
    [Plugin(210)]
    public class Plugin : IPlugin
    {
        public async Task Initialize()
        {
            await Task.Delay(1500);
        }

        public async Task Terminate()
        {
            // The service is resolved at call time, so the IoC container must still be available
            // during termination.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<UniformFontViewModel>();
        }
        // ReSharper disable once InconsistentNaming
        // ReSharper disable once UnusedMember.Global
        public void RibbonButtonUniformFont_OnAction(IRibbonControl control)
        {
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<UniformFontViewModel>();
        }

        /// <summary>
        /// The control argument is ignored, so any ribbon control bound to this callback gets the
        /// same label.
        /// </summary>
        public string RibbonButtonUniformFont_GetLabel(IRibbonControl control) =>
            LocalizationContext.RibbonButtonUniformFont_Label;
    }
}
