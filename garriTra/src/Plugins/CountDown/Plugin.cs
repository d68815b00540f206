/*
 * Adds a countdown feature to the PowerPoint add-in. Initialize subscribes to window activation
 * and registers a lazily built SoundManager singleton with MvvmCross, and Terminate undoes the
 * subscription and closes every open settings and countdown view model. The countdown ribbon
 * button and window activation both go through RefreshTimer, which navigates to
 * CountDownViewModel. Activation does this only while a slide show window exists. Ribbon label and
 * image callbacks return resource values.
 */
using System.Threading.Tasks;
using AddinExpress.MSO;
using garriTra.Models.Plugin;
using garriTra.Plugins.CountDown.Models;
using garriTra.Plugins.CountDown.ViewModels;
using garriTra.Themes.Extensions.Mvx.Navigation;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Navigation;

namespace garriTra.Plugins.CountDown;

/// <summary>
/// 倒计时插件
/// </summary>
[global::garriTra.Models.Plugin.Plugin(560)]
public class Plugin : IPlugin
{
    private readonly IAddin _addin;

    /// <summary>
    /// PowerPoint 插件
    /// </summary>
    /// <param name="addin"></param>
    public Plugin(IAddin addin)
    {
        _addin = addin;
    }

    /// <summary>
    /// 插件初始化
    /// </summary>
    /// <returns></returns>
    public async Task Initialize()
    {
        // Terminate removes this same handler, so the subscription lasts only between Initialize
        // and Terminate.
        _addin.Application.WindowActivate += Host_OnActiveWindowChanged;

        // SoundManager is constructed on its first resolve, not here.
        Mvx.IoCProvider.LazyConstructAndRegisterSingleton(() => new SoundManager());

        // Nothing here is awaited, so the completed task only satisfies the async signature.
        await Task.CompletedTask;
    }

    /// <summary>
    /// 插件终止
    /// </summary>
    /// <returns></returns>
    public async Task Terminate()
    {
        _addin.Application.WindowActivate -= Host_OnActiveWindowChanged;

        // 对倒计时窗口进行销毁
        await Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<CountDownSettingsViewModel>();
        // Both kinds of window are closed, settings first, so none outlive the plugin.
        await Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<CountDownViewModel>();
    }

    private void Host_OnActiveWindowChanged(Presentation a, DocumentWindow b)
    {
        // With no slide show running, activation is ignored, so switching windows while editing
        // does not open the countdown.
        if (_addin.Application.SlideShowWindows.Count == 0)
        {
            return;
        }

        RefreshTimer();
    }

    /// <summary>
    /// 打开倒计时窗口
    /// </summary>
    /// <param name="control"></param>
    public void RibbonButtonCountDown_OnAction(IRibbonControl control)
    {
        RefreshTimer();
    }

    /// <summary>
    /// 设置倒计时窗口
    /// </summary>
    /// <param name="control"></param>
    public void RibbonButtonCountDownSettings_OnAction(IRibbonControl control)
    {
        Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<CountDownSettingsViewModel>();
    }

    public string RibbonButtonCountDown_GetLabel(IRibbonControl control) => Properties.Resources.RibbonButtonCountDown_Label;

    public System.Drawing.Bitmap RibbonButtonCountDown_GetImage(IRibbonControl control) => Properties.Resources.RibbonButtonCountDown_Image;

    public string RibbonButtonCountDownSettings_GetLabel(IRibbonControl control) => Properties.Resources.RibbonButtonCountDownSettings_Label;

    public System.Drawing.Bitmap RibbonButtonCountDownSettings_GetImage(IRibbonControl control) => Properties.Resources.RibbonButtonCountDownSettings_Image;

    private void RefreshTimer()
    {
        Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<CountDownViewModel>();
    }
}
