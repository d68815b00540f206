/*
 * Decides the value an animation gets. For selected items it clamps the computed number: delays
 * fall within 0 to 65536, and durations within 0 to float.MaxValue, so the float cast in Apply
 * stays in range. For unselected items it returns the effect's current timing.
 */
namespace garriTra.Plugins.AnimationSequence.Models;

public abstract class DealValue {
    public abstract double GetSelectedValue(double value);

    public abstract double GetUnselectedValue(Microsoft.Office.Interop.PowerPoint.Timing timing);
}

public class DealDelayValue : DealValue {
    public override double GetSelectedValue(double value) {
        // For example 70000 becomes 65536 and -1 becomes 0.
        if (value > 65536) {
            return 65536;
        }

        if (value < 0) {
            return 0;
        }

        return value;
    }

    public override double GetUnselectedValue(Microsoft.Office.Interop.PowerPoint.Timing timing) =>
        timing.TriggerDelayTime;
}

public class DealDurationValue : DealValue {
    public override double GetSelectedValue(double value) {
        if (value > float.MaxValue) {
            return float.MaxValue;
        }

        if (value < 0) {
            return 0;
        }

        return value;
    }

    public override double GetUnselectedValue(Microsoft.Office.Interop.PowerPoint.Timing timing) =>
        timing.Duration;
}
