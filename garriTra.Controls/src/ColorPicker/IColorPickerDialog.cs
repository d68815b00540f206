/*
 * Contract for a modal color dialog that exposes both an initial and a selected color.
 */
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace ColorPicker
{
	internal interface IColorPickerDialog
	{
		bool? ShowDialog();

		Color SelectedColor { get; set; }

		Color InitialColor { get; set; }
	}
}
