/*
 * States a check moves through, from None before any run to its outcome.
 */
namespace garriTra.Toolbox.Models
{
    public enum StatusType
    {
        None,
        Checking,
        Repairable,
        Failed,
        Success
    }
}
