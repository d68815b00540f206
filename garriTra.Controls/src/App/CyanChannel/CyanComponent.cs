/*
 * Gives the color picker the cyan (C) channel of a Color by converting it to CMYK; the channel is
 * labelled "C" and bounded 0 to 100.
 */
using System.Windows.Media;
using garriTra.Controls.Controls.ColorPicker;
using garriTra.Controls.Helpers.ExtensionMethods;
using garriTra.Models.ColorSpaces;

namespace App.CyanChannel
{
    class CyanComponent : ColorComponent
    {
        public override int MinValue { get { return 0; } }

        public override int MaxValue { get { return 100; } }

        public override string Name
        {
            get { return "C"; }
        }

        public override int Value(Color color)
        {
            // Each call converts the whole color and discards the M, Y and K parts.
            return new ColorSpaceColor(color).To<Cmyk>().C.AsPercent();
        }
    }
}
