using garriTra.Models.Plugin;
using garriTra.Plugins.Extensions;
using garriTra.Plugins.ZoomIt.Extensions;
using System.Threading.Tasks;
using garriTra.Plugins.ZoomIt.ViewModels;
using garriTra.Themes.Extensions.Mvx.Navigation;
using MvvmCross;
using MvvmCross.Navigation;
using Microsoft.Office.Core;
using garriTra.Core.Ribbon;

namespace garriTra.Plugins.ZoomIt
{
    [Plugin(550)]
    public class Plugin : IPlugin
    {
        /// <summary>
        /// Keeps the toggle state for the ZoomIt button id.
        /// </summary>
        private readonly RibbonButtonStateWithZoomItManager State;

        public Plugin()
        {
            State = new RibbonButtonStateWithZoomItManager(Constants.Ribbon.ButtonZoomItId);
        }

        public async Task Initialize()
        {
            await Task.CompletedTask;
        }

        public async Task Terminate()
        {
            // Closes every open ZoomIt view through the navigation service resolved from the
            // MvvmCross container at shutdown, so the container must still be available when
            // Terminate runs.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<ZoomItViewModel>();
        }

        public bool RibbonButtonZoomIt_GetPressed(IRibbonControl control)
        {
            return State.Pressed;
        }

        /// <summary>
        /// Ribbon toggle callback: the pressed value passed in becomes the manager's state, which
        /// GetPressed then reports back.
        /// </summary>
        public void RibbonButtonZoomIt_OnAction(IRibbonControl control, bool pressed)
        {
            State.Pressed = pressed;
        }
    }
}
