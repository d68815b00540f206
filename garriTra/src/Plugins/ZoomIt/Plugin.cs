/*
 * Backs a ribbon toggle button for ZoomIt: one state manager, built with the button's identifier,
 * holds the pressed state that the ribbon's read and action callbacks share, while image and label
 * come from resources, and shutdown closes every open ZoomIt view.
 */
using garriTra.Models.Plugin;
using System.Threading.Tasks;
using garriTra.Plugins.ZoomIt.ViewModels;
using garriTra.Themes.Extensions.Mvx.Navigation;
using MvvmCross;
using MvvmCross.Navigation;
using Microsoft.Office.Core;

namespace garriTra.Plugins.ZoomIt
{
    [Plugin(550)]
    public class Plugin : IPlugin
    {
        private readonly RibbonButtonStateWithZoomItManager State;

        public Plugin()
        {
            // The identifier matches the prefix of the ribbon callback names below.
            State = new RibbonButtonStateWithZoomItManager("RibbonButtonZoomIt");
        }

        public async Task Initialize()
        {
            await Task.CompletedTask;
        }

        public async Task Terminate()
        {
            // The navigation service is resolved at call time, so the MvvmCross IoC provider must
            // already be set up when Terminate runs.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<ZoomItViewModel>();
        }

        public bool RibbonButtonZoomIt_GetPressed(IRibbonControl control)
        {
            // No flag is kept here; the manager's state is reported as is.
            return State.IsPressed;
        }

        /// <summary>
        /// Ribbon toggle callback: the pressed value passed in starts or ends ZoomIt, and the
        /// manager's state, which GetPressed then reports back, follows it.
        /// </summary>
        public void RibbonButtonZoomIt_OnAction(IRibbonControl control, bool pressed)
        {
            State.Sync(pressed);
        }

        public System.Drawing.Bitmap RibbonButtonZoomIt_GetImage(IRibbonControl control) =>
            Properties.Resources.RibbonButtonZoomIt_Image;

        public string RibbonButtonZoomIt_GetLabel(IRibbonControl control) =>
            Properties.Resources.RibbonButtonZoomIt_Label;
    }
}
