/*
 * Payment period units; Day is the zero default.
 */
namespace garriTra.Models.Store
{
    public enum PaymentPeriodType
    {
        Day,
        Month,
        Year,
    }
}
