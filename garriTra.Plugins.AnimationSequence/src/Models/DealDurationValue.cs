/*
 * Clamps a duration to between 0 and the largest float, and reads the unselected value from a
 * PowerPoint Timing's duration.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.AnimationSequence.Models
{
    public class DealDurationValue : DealValue
    {
        public override double GetSelectedValue(double value)
        {
            bool flag = value > (double)float.MaxValue;
            double result;
            if (flag)
            {
                // This is float.MaxValue widened to double, the same bound the comparison above
                // uses; NaN fails both checks and is returned as is.
                result = 3.4028234663852886E+38;
            }
            else
            {
                bool flag2 = value < 0.0;
                if (flag2)
                {
                    result = 0.0;
                }
                else
                {
                    result = value;
                }
            }
            return result;
        }

        public override double GetUnselectedValue(Timing timing)
        {
            return (double)timing.Duration;
        }
    }
}
