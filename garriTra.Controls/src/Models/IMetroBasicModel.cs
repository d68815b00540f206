using System;
using System.Runtime.CompilerServices;

namespace garriTra.Controls.Models
{
	/// <summary>
	/// iSlide基本MVVM View Model接口，用于标志MetroWindow或者MetroFlyOut以便InitializeViewModel功能执行
	/// </summary>
	public interface IMetroBasicModel
	{
		/// <summary>
		/// 宿主
		/// </summary>
		garriTra.Models.Plugin.IPluginHost Host { get; }

		/// <summary>
		/// 会话
		/// </summary>
		garriTra.Models.Session.ISession Session { get; }

		/// <summary>
		/// 应用程序
		/// </summary>
		Microsoft.Office.Interop.PowerPoint.Application Application { get; }

		/// <summary>
		/// Flyout界面中是否需要动态显示顶部Header标志
		/// </summary>
		string Header { get; }

		/// <summary>
		/// 当前View类型
		/// </summary>
		Type ViewType { get; }

		/// <summary>
		/// 供VM执行相应初始化内容，在Metro Window或者Metro FlyOut显示之前被调用
		/// </summary>
		void InitializeViewModel();

		/// <summary>
		/// 供VM执行相应释放内容，在Metro Window或者Metro FlyOut被释放之前被调用
		/// </summary>
		void FinalizeViewModel();
	}
}
