/*
 * Names five statuses; None comes first, so it is the default value 0.
 */
namespace garriTra.Toolbox.Models
{
    public enum StatusKind
    {
        None,
        Checking,
        Success,
        Repairable,
        Solution
    }
}
