using GalaSoft.MvvmLight.CommandWpf;
using garriTra.Plugins.AdjustmentsEditor.ViewModels.Mains;
using garriTra.Plugins.Models;

namespace garriTra.Plugins.AdjustmentsEditor.ViewModels;

/// <summary>
/// Represents an adjustment value typically used within the
/// context of managing or configuring autoshape adjustments.
/// Stores metadata and value constraints for a specific adjustment handle
/// and derives from the <see cref="GalaSoft.MvvmLight.ViewModelBase"/> class.
/// </summary>
public class AdjustmentPresetValue(Microsoft.Office.Core.MsoAutoShapeType autoShapeType, int index, AdjustmentValueType adjustmentValueType, double defaultValue, double minimumValue, double maximumValue, double interval) : GalaSoft.MvvmLight.ViewModelBase
{
    /// <summary>
    /// Each constructor argument is copied into a readonly field, so a preset never changes after
    /// construction and never needs to raise property-change notifications.
    /// </summary>
    private readonly double defaultValue = defaultValue;

    /// <summary>
    /// Represents the index of the adjustment.
    /// </summary>
    private readonly int index = index;

    /// <summary>
    /// The shape type and the handle index together identify which adjustment handle this preset
    /// describes.
    /// </summary>
    private readonly Microsoft.Office.Core.MsoAutoShapeType autoShapeType = autoShapeType;
    /// <summary>
    /// Bounds, default and step are stored as given; nothing here checks that minimum ≤ default ≤
    /// maximum or that the step is positive.
    /// </summary>
    private readonly double minimumValue = minimumValue;
    private readonly double maximumValue = maximumValue;
    /// <summary>
    /// Step size between successive values, e.g. 0.05 gives 0, 0.05, 0.10, … up to the maximum.
    /// </summary>
    private readonly double interval = interval;
    /// <summary>
    /// Records how the handle's value is read, kept alongside the numeric limits.
    /// </summary>
    private readonly AdjustmentValueType adjustmentValueType = adjustmentValueType;

    /// <summary>
    /// Gets the default value of the adjustment.
    /// </summary>
    public double DefaultValue => this.defaultValue;

    /// <summary>
    /// Represents the index of the adjustment.
    /// </summary>
    public int Index => this.index;

    /// Gets the auto shape type the adjustment belongs to.
    public Microsoft.Office.Core.MsoAutoShapeType AutoShapeType => this.autoShapeType;

    /// <summary>
    /// Gets the minimum allowable value for the adjustment. The value
    /// represents the lowest boundary for configurable adjustments.
    /// </summary>
    public double MinimumValue => this.minimumValue;

    /// <summary>
    /// Gets the maximum value constraint associated with the
    /// adjustment, which defines an upper boundary for the
    /// allowable range.
    /// </summary>
    public double MaximumValue => this.maximumValue;

    /// Gets the step value of the adjustment.
    /// This value determines the interval size for incremental or decremental changes.
    public double Interval => this.interval;

    /// Gets the type of the adjustment value.
    public AdjustmentValueType AdjustmentValueType => this.adjustmentValueType;
}
