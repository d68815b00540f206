/*
 * Turns a WPF Color into CMYK and exposes its magenta (M) part to the color picker as an integer
 * within 0 to 100.
 */
using System.Windows.Media;

using garriTra.Controls.Controls.ColorPicker;
using garriTra.Controls.Helpers.ExtensionMethods;

using garriTra.Models.ColorSpaces;

namespace App.MagentaChannel
{
    class MagentaComponent : ColorComponent
    {
        public override int MinValue { get { return 0; } }

        public override int MaxValue { get { return 100; } }

        public override string Name
        {
            get { return "M"; }
        }

        public override int Value(Color color)
        {
            // The converted M component goes through AsPercent so it is reported as an integer.
            return new ColorSpaceColor(color).To<Cmyk>().M.AsPercent();
        }
    }
}
