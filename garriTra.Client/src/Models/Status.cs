/*
 * Client connection and account states; Busy is first, so default(Status) is Busy.
 */
namespace garriTra.Client.Models
{
    public enum Status
    {
        Busy,
        NoNetwork,
        Connected,
        VersionTooLow,
        ActiveDevice,
        NotReady,
        Ready,
        Login,
        Logout,
        Kickoff,
        Locked,
        Offline,
        ServerError
    }
}
