/*
 * Lists the four layout kinds; their values run 0 to 3 in declared order.
 */
namespace garriTra.Plugins.Libraries.ViewModels {
    public enum LibrariesLayoutKind {
        TaskPane,
        Legacy,
        Flow,
        Full
    }
}
