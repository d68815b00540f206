/*
 * A window around a color picker: the constructor preselects the given color, and OK or Cancel set
 * DialogResult to true or false before closing.
 */
using System.Windows.Controls;
using System.Windows.Media;
using MahApps.Metro.Controls;

namespace garriTra.Theme.Extensions.Controls
{
    /// <summary>
    /// ColorPickerDialog.xaml 的互動邏輯
    /// </summary>
    public partial class ColorPickerDialog : MetroWindow
    {
        public ColorPickerDialog(Color color)
        {
            InitializeComponent();

            ColorPicker.SelectedColor = color;
        }

        /// <summary>
        /// Read from the picker directly, so after Cancel it still holds the last picked color;
        /// callers check DialogResult.
        /// </summary>
        public Color SelectedColor
        {
            get
            {
                return ColorPicker.SelectedColor;
            }
        }

        private void OkButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
        private void CancelButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
