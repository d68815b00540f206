/*
 * Names six fix kinds, numbered 0 to 5; reordering changes those values.
 */
namespace garriTra.Toolbox.ViewModels
{
    public enum AdvancedKind
    {
        FixAddInAlwaysDisabled,
        FixFips,
        FixOfficeNoQuit,
        FixSslTlsChannel,
        FixUwpVersion,
        FixWmiService
    }
}
