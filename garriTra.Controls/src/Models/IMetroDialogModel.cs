using System.Runtime.CompilerServices;

namespace garriTra.Controls.Models
{
	/// <summary>
	/// lorneRix Metro窗体MVVM View Model接口
	/// </summary>
	public interface IMetroDialogModel
	{
		/// <summary>
		/// Dialog协调器
		/// </summary>
		MahApps.Metro.Controls.Dialogs.IDialogCoordinator DialogCoordinator { get; }

		/// <summary>
		/// 当前Dialog的View Model接口
		/// </summary>
		IMetroDialogModel ThisViewModel { get; }

		/// <summary>
		/// 承载当前View Model的窗体或任务窗格
		/// </summary>
		object RootControl { get; set; }
	}
}
