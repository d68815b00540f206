/*
 * Hooks the circular layout window into the Office ribbon. The ribbon button's action opens
 * CircularLayoutViewModel through the MvvmCross navigation service resolved from the IoC
 * container, and the button's image and label come from resources. Terminate calls CloseAll for
 * that view model.
 */
using System;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using garriTra.Plugins.CircularLayout.ViewModels;
using garriTra.Themes.Extensions.Mvx.Navigation;
using Microsoft.Office.Core;
using MvvmCross;

namespace garriTra.Plugins.CircularLayout;

[Plugin(223)]
public class Plugin : IPlugin
{
	public async Task Initialize()
	{
		// There is nothing to set up; awaiting an already completed task only satisfies the async
		// Task signature.
		await Task.CompletedTask;
	}

	public async Task Terminate()
	{
		await Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().CloseAll<CircularLayoutViewModel>();
	}

	public void RibbonButtonCircularLayout_OnAction(IRibbonControl control)
	{
		Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().Navigate<CircularLayoutViewModel>();
	}

	public System.Drawing.Bitmap RibbonButtonCircularLayout_GetImage(IRibbonControl control) =>
		Properties.ResourcesEx.RibbonButtonCircularLayout_Image;

	public string RibbonButtonCircularLayout_GetLabel(IRibbonControl control) =>
		Properties.Resources.RibbonButtonCircularLayout_Label;
}
