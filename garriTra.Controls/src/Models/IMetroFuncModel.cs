using System.Runtime.CompilerServices;

namespace garriTra.Controls.Models
{
	/// <summary>
	/// lorneRix Metro窗体MVVM View Model接口
	/// </summary>
	public interface IMetroFuncModel
	{
		/// <summary>
		/// 功能窗体标识ID
		/// </summary>
		string Id { get; }

		/// <summary>
		/// 当前活动演示
		/// </summary>
		Microsoft.Office.Interop.PowerPoint.Presentation ActivePresentation { get; }

		/// <summary>
		/// 活动PPT窗口
		/// </summary>
		Microsoft.Office.Interop.PowerPoint.DocumentWindow ActiveWindow { get; }
	}
}
