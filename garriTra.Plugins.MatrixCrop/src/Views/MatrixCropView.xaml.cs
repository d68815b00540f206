/*
 * WPF window for MatrixCropViewModel that asks the presenter to show it as a non-modal window, so
 * other windows stay usable while it is open.
 */
using garriTra.Plugins.MatrixCrop.ViewModels;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using MvvmCross.Platforms.Wpf.Presenters.Attributes;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.MatrixCrop.Views
{
	public partial class MatrixCropView : MetroMvxWindow<MatrixCropViewModel>, IMvxOverridePresentationAttribute
	{
		public MatrixCropView()
		{
			InitializeComponent();
		}

		#region IMvxOverridePresentationAttribute

		/// <summary>
		/// Every request gets the same non-modal attribute, whatever the request contains.
		/// </summary>
		public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
		{
			return new MetroMvxWindowPresentationAttribute
			{
				Modal = false,
			};
		}

		#endregion IMvxOverridePresentationAttribute
	}
}
