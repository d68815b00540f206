/*
 * Reports the black (K) channel of a WPF Color on a 0 to 100 scale for the color picker,
 * converting the color to CMYK first.
 */
using System.Windows.Media;
using garriTra.Controls.Controls.ColorPicker;
using garriTra.Controls.Helpers.ExtensionMethods;
using garriTra.Models.ColorSpaces;

namespace App.BlackChannel
{
    class BlackComponent : ColorComponent
    {
        public override int MinValue { get { return 0; } }

        public override int MaxValue { get { return 100; } }

        public override string Name
        {
            get { return "K"; }
        }

        public override int Value(Color color)
        {
            // The conversion runs anew on every call and nothing is cached, so only K is read.
            return new ColorSpaceColor(color).To<Cmyk>().K.AsPercent();
        }
    }
}
