/*
 * Numeric property with minimum and maximum values, a count of decimal digits and a percent flag.
 */
namespace garriTra.Plugins.SmartDiagram.Models
{
    public interface IValueProperty : IProperty<double>
    {
        double MinimumValue { get; set; }

        double MaximumValue { get; set; }

        int DecimalDigits { get; set; }

        bool IsPercentValue { get; set; }
    }
}
