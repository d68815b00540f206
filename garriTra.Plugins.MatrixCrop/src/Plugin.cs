/*
 * Registers the matrix crop feature with the host's plugin system. The ribbon button is visible
 * only after Initialize has run, pressing it opens the MatrixCropViewModel window through the
 * MvvmCross navigation service, and Terminate closes every open instance of that window.
 */
using garriTra.Models.Plugin;
using garriTra.Plugins.MatrixCrop.ViewModels;
using garriTra.Theme.Extensions.Mvx.Navigation;
using MvvmCross;
using MvvmCross.Navigation;
using Office = Microsoft.Office.Core;

namespace garriTra.Plugins.MatrixCrop
{
	public class Plugin : IPlugin
	{
		private bool _plugin_crop;

		public string Id => "garriTra.Plugins.MatrixCrop";

		public void Initialize()
		{
			_plugin_crop = true;
		}

		public void Terminate()
		{
			Mvx.IoCProvider.Resolve<IMvxNavigationService>()
							.CloseAll<MatrixCropViewModel>();
		}

		public bool RibbonButtonMatrixCrop_GetVisible(Office::IRibbonControl control)
		{
			return _plugin_crop;
		}

		public void RibbonButtonMatrixCrop_OnAction(Office::IRibbonControl control)
		{
			Mvx.IoCProvider.Resolve<IMvxNavigationService>()
							.Navigate<MatrixCropViewModel>();
		}
	}
}
