/*
 * Modifier values are distinct bits, so OR-ing Alt and Shift yields 5.
 */
using System.Runtime.CompilerServices;

namespace garriTra.Controls.Helpers.GlobalHotkeys
{
	public enum Modifiers
	{
		ModNone = 0,
		ModAlt = 1,
		ModControl = 2,
		ModShift = 4,
		ModWin = 8
	}
}
