/*
 * Numeric property with a double Value, minimum and maximum bounds, a count of decimal digits, and
 * a percent flag.
 */
using System.ComponentModel;

namespace garriTra.Plugins.SmartDiagram.Shared
{
    public interface IValueProperty : IProperty<double>, IProperty, INotifyPropertyChanged
    {
        double MinimumValue { get; set; }
        double MaximumValue { get; set; }
        int DecimalDigits { get; set; }
        bool IsPercentValue { get; set; }
    }
}
