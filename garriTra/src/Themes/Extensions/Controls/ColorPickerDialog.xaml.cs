/*
 * Modal colour-picker window: the constructor seeds the picker with a starting colour, OK or
 * Cancel sets DialogResult to true or false and closes, and callers read SelectedColor after
 * ShowDialog returns.
 */
using System.Windows;
using JetBrains.Annotations;
using System.Windows.Media;
using MahApps.Metro.Controls;

namespace garriTra.Themes.Extensions.Controls
{
    public partial class ColorPickerDialog : MetroWindow
    {
        public ColorPickerDialog(Color color)
        {
            InitializeComponent();
            ColorPicker.SelectedColor = color;
        }

        /// <summary>
        /// Reads the picker directly, so it also holds a colour after Cancel; check DialogResult
        /// first.
        /// </summary>
        public Color SelectedColor => ColorPicker.SelectedColor;

        private void ButtonOk_Click([NotNull] object sender, [NotNull] RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void ButtonCancel_Click([NotNull] object sender, [NotNull] RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
