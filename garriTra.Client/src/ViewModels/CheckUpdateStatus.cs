/*
 * Lists the states of an update check: default, checking, download, downloading, install and up to
 * date.
 */
#nullable enable

namespace garriTra.Client.ViewModels
{
    public enum CheckUpdateStatus
    {
        Default,
        Checking,
        Download,
        Downloading,
        Install,
        UpToDate,
    }
}
