/*
 * A dialog window that seeds its embedded ColorPicker with a color and exposes the picker's
 * current SelectedColor. The OK and Cancel buttons set DialogResult and close the window.
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace garriTra.Controls.Controls
{
    public partial class ColorPickerDialog : MetroWindow
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ColorPickerDialog(System.Windows.Media.Color color)
        {
            InitializeComponent();
            // Both colors start equal; the picker then only changes SelectedColor.
            ColorPicker.InitialColor = color;
            ColorPicker.SelectedColor = color;
        }
        /// <summary>
        /// Reads straight from the picker, so the value is live even before the dialog closes.
        /// </summary>
        public System.Windows.Media.Color SelectedColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ColorPicker.SelectedColor;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnButtonOkClick(object sender, RoutedEventArgs e)
        {
            // DialogResult is set before Close, so the window closes with it.
            DialogResult = true;
            RootControl.Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnButtonCancelClick(object sender, RoutedEventArgs e)
        {
            // Cancel reports false.
            DialogResult = false;
            RootControl.Close();
        }
    }
}
