/*
 * Shows the selected color as a "#RRGGBB" string and turns edits back into a color. Changes to Hex
 * go through ColorView's shared PropertyChangedCallback. InternalUpdateValues writes Hex from a
 * color, and InternalUpdateSelectedColor parses Hex into SelectedColor.
 */
using System.Windows;
using System.Windows.Media;

namespace garriTra.Themes.Core.Controls.ColorView
{
    public class HexView : ColorView
    {
        public static readonly DependencyProperty HexProperty =
            DependencyProperty.Register("Hex", typeof(string), typeof(HexView), new PropertyMetadata(null, ColorView.PropertyChangedCallback));

        static HexView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HexView), new FrameworkPropertyMetadata(typeof(HexView)));
        }

        
        public HexView()
            : base(ColorMode.Hex)
        {
        }

        public string Hex
        {
            get => (string) GetValue(HexProperty);
            set => SetValue(HexProperty, value);
        }

        protected override void InternalUpdateValues(Color color)
        {
            // Alpha is dropped; for example, A=80, R=255, G=16, B=0 gives "FF1000".
            string hex = $"{color.R:X2}{color.G:X2}{color.B:X2}";

            SetCurrentValue(HexProperty, $"#{hex}");
        }

        protected override void InternalUpdateSelectedColor()
        {
            // ColorConverter also accepts named colors and #AARRGGBB, and it throws on a string it
            // cannot parse.
            var converted =
                (Color) ColorConverter.ConvertFromString(Hex);
            SetCurrentValue(SelectedColorProperty, converted);
        }
    }
}
