/*
 * Defines two operations: limiting a supplied value, and taking a value straight from a PowerPoint
 * Timing.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.AnimationSequence.Models
{
    public abstract class DealValue
    {
        public abstract double GetSelectedValue(double value);

        public abstract double GetUnselectedValue(Timing timing);
    }
}
