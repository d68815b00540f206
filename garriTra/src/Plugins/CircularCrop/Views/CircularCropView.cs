using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Markup;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
namespace garriTra.Plugins.CircularCrop.Views
{
	public class CircularCropView : MetroMvxWindow, IMvxOverridePresentationAttribute, IComponentConnector
	{
		private bool _contentLoaded;

		public CircularCropView()
		{
			InitializeComponent();
		}

		public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
		{
			MetroMvxWindowPresentationAttribute obj = new MetroMvxWindowPresentationAttribute();
			obj.Domain = MetroMvxWindowDomain.Application;
			return obj;
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "7.0.11.0")]
		public void InitializeComponent()
		{
			if (!_contentLoaded)
			{
				_contentLoaded = true;
				Uri resourceLocator = new Uri("/garriTra;component/ValueViewer/Views/CircularCropView.xaml", UriKind.Relative);
				Application.LoadComponent(this, resourceLocator);
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "7.0.11.0")]
		internal Delegate _CreateDelegate(Type delegateType, string handler)
		{
			return Delegate.CreateDelegate(delegateType, this, handler);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "7.0.11.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			_contentLoaded = true;
		}
	}
}
