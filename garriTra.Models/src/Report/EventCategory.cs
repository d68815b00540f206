/*
 * Categories passed first to both ITracker.TrackEvent overloads; declares no EnumMember wire
 * strings, unlike the JSON enums.
 */
namespace garriTra.Models.Report
{
    /// <summary>
    /// Category reported with TrackEvent.
    /// </summary>
    public enum EventCategory
    {
        Library,
        Ribbon,
        Session,
        Engagement,
        Ecommerce,
        SignIin,
        Notification,
        Error,
        Confirm,
        Search
    }
}
