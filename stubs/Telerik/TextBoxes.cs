// Stand-in for Telerik's RadWatermarkTextBox and RadPasswordBox (Telerik.Windows.Controls): plain WPF
// text boxes; the watermark is shown as the tool tip while the box is empty.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadWatermarkTextBox : TextBox
    {
        public static readonly DependencyProperty WatermarkContentProperty =
            DependencyProperty.Register(nameof(WatermarkContent), typeof(object), typeof(RadWatermarkTextBox),
                new PropertyMetadata(null, (d, e) => ((RadWatermarkTextBox)d).UpdateWatermark()));

        public RadWatermarkTextBox()
        {
            TextChanged += (s, e) => UpdateWatermark();
        }

        public object WatermarkContent
        {
            get => GetValue(WatermarkContentProperty);
            set => SetValue(WatermarkContentProperty, value);
        }

        private void UpdateWatermark()
        {
            ToolTip = string.IsNullOrEmpty(Text) ? WatermarkContent : null;
        }
    }

    /// <summary>
    /// The password is the box's Text.
    /// </summary>
    public class RadPasswordBox : RadWatermarkTextBox
    {
        public string Password
        {
            get => Text;
            set => Text = value;
        }
    }
}
