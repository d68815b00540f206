using System.Runtime.CompilerServices;

namespace garriTra.Controls
{
	/// <summary>
	/// Office配色名称
	/// </summary>
	public enum OfficeColorScheme
	{
		/// <summary>
		/// 未知
		/// </summary>
		Unknown,
		/// <summary>
		/// 蓝色
		/// </summary>
		Blue,
		/// <summary>
		/// 银色
		/// </summary>
		Silver,
		/// <summary>
		/// 黑
		/// </summary>
		Black,
		/// <summary>
		/// 浅灰
		/// </summary>
		LightGray,
		/// <summary>
		/// 彩色
		/// </summary>
		Colorful,
		/// <summary>
		/// 灰色
		/// </summary>
		DarkGray,
		/// <summary>
		/// 白色
		/// </summary>
		White
	}
}
