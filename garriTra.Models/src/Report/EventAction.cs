/*
 * Actions for the typed ITracker.TrackEvent overload; unlike the JSON enums here, no EnumMember
 * wire strings are declared.
 */
namespace garriTra.Models.Report
{
    /// <summary>
    /// Action reported with TrackEvent.
    /// </summary>
    public enum EventAction
    {
        Insert,
        InsertToNew,
        InsertToCurrent,
        Replace,
        Download,
        Open,
        Close,
        Click,
        Search,
        Loaded,
        Unloaded,
    }
}
