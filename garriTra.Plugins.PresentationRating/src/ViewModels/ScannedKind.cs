/*
 * Names three stages, numbered 0 to 2, that a scan can report.
 */
using lorneRix;
using garriTra.Theme.Extensions.Dialogs;
using garriTra.Theme.Extensions.Helpers;

namespace garriTra.Plugins.PresentationRating.ViewModels
{
    /// <summary>
    /// 扫描整体任务的状态
    /// </summary>
    public enum ScannedKind
    {
        /// <summary>
        /// Zero value, so an unassigned field of this type holds Default.
        /// </summary>
        Default,
        Scanned,
        Results
    }
}
