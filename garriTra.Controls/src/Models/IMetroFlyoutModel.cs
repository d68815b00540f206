using System;
using System.Runtime.CompilerServices;

namespace garriTra.Controls.Models
{
	/// <summary>
	/// lorneRix Metro窗体MVVM View Model接口
	/// </summary>
	public interface IMetroFlyoutModel
	{
		/// <summary>
		/// Flyout是否打开
		/// </summary>
		bool IsOpen { get; set; }

		/// <summary>
		/// Flyout Open/Close状态实施发生改变触发事件
		/// </summary>
		event EventHandler<garriTra.Models.Event.EventArgs<bool>> IsOpenChanged;
	}
}
