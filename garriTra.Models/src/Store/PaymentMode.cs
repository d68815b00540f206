/*
 * Payment modes; Url is the zero default.
 */
namespace garriTra.Models.Store
{
    public enum PaymentMode
    {
        Url,
        Image
    }
}
