/*
 * Code-behind for the circular layout window; it replaces the presentation attribute MvvmCross
 * would otherwise use for this view.
 */
using System.Windows;
using System.Windows.Controls;
using garriTra.Themes.Extensions.Mvx.Views;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.CircularLayout.Views;

public partial class CircularLayoutView : MetroMvxWindow, IMvxOverridePresentationAttribute
{
	public CircularLayoutView()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Every request gets the same attribute, a window in the Application domain; the request
	/// itself is never read.
	/// </summary>
	public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
	{
		return new MetroMvxWindowPresentationAttribute()
		{
			Domain = MetroMvxWindowDomain.Application,
		};
	}
}
