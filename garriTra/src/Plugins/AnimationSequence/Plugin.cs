/*
 * Plugin entry point for the animation sequence feature: its ribbon button opens the animation
 * sequence window through MvvmCross navigation, and termination closes it. Initialization has no
 * work to do.
 */
using System;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using Microsoft.Office.Core;
using MvvmCross;
using MvvmCross.Navigation;
using garriTra.Plugins.AnimationSequence.ViewModels;
using garriTra.Themes.Extensions.Mvx.Navigation;

namespace garriTra.Plugins.AnimationSequence
{
    [Plugin(423)]
    public class Plugin : IPlugin
    {
        public async Task Initialize()
        {
            await Task.CompletedTask;
        }

        public async Task Terminate()
        {
            // Closes the plugin's animation sequence windows through the navigation extension.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<AnimationSequenceViewModel>();
        }

        public void RibbonButtonAnimationSequence_OnAction(IRibbonControl ribbonControl)
        {
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<AnimationSequenceViewModel>();
        }
    }
}
