using System;

namespace garriTra.Controls.Helpers.ExtensionMethods
{
    public static class DoubleExtensions
    {
        /// <summary>
        /// A 0..1 share as a whole percentage, e.g. 0.425 becomes 43.
        /// </summary>
        public static int AsPercent(this double value)
        {
            return (int)Math.Round(value * 100, MidpointRounding.AwayFromZero);
        }
    }
}
