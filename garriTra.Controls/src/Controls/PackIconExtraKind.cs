/*
 * Three extra icon kinds, numbered from zero in declaration order.
 */
using System.Runtime.CompilerServices;

namespace garriTra.Controls.Controls
{
	/// <summary>
	/// 额外添加的图标
	/// </summary>
	public enum PackIconExtraKind
	{
		Tieba,
		Huaban,
		Qzone
	}
}
