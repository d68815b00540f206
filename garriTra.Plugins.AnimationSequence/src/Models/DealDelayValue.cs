/*
 * Clamps a delay to between 0 and 65536, and reads the unselected value from a PowerPoint Timing's
 * trigger delay.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.AnimationSequence.Models
{
    public class DealDelayValue : DealValue
    {
        public override double GetSelectedValue(double value)
        {
            // 70000 becomes 65536 and -1 becomes 0; NaN fails both comparisons and passes through
            // unchanged.
            bool flag = value > 65536.0;
            double result;
            if (flag)
            {
                result = 65536.0;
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
            return (double)timing.TriggerDelayTime;
        }
    }
}
