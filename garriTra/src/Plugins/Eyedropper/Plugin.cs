/*
 * Connects an eyedropper window to an Office ribbon add-in. The ribbon button callback opens the
 * view model through the MvvmCross navigation service, which is resolved from the IoC container,
 * and Terminate closes every open instance of it.
 */
using global::Microsoft.Office.Core;

namespace garriTra.Plugins.Eyedropper;

[global::garriTra.Models.Plugin.Plugin(227)]
public class Plugin : global::garriTra.Models.Plugin.IPlugin
{


    public async global::System.Threading.Tasks.Task Initialize()
    {
        // There is nothing to set up, so awaiting a completed task only satisfies the async
        // signature.
        await global::System.Threading.Tasks.Task.CompletedTask;

    }


    public async global::System.Threading.Tasks.Task Terminate()
    {
        _ = await global::garriTra.Themes.Extensions.Mvx.Navigation.MetroMvxNavigationExtensions.CloseAll<global::garriTra.Plugins.Eyedropper.ViewModels.EyedropperViewModel>(global::MvvmCross.Mvx.IoCProvider.Resolve<global::MvvmCross.Navigation.IMvxNavigationService>());

    }


    public void RibbonButtonEyedropper_OnAction(IRibbonControl control)
    {
        global::MvvmCross.Mvx.IoCProvider.Resolve<global::MvvmCross.Navigation.IMvxNavigationService>().Navigate<global::garriTra.Plugins.Eyedropper.ViewModels.EyedropperViewModel>();
    }

    public string RibbonButtonEyedropper_GetLabel(IRibbonControl control) =>
        Properties.Resources.RibbonButtonEyedropper_Label;
}
