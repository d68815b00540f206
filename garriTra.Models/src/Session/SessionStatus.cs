/*
 * Thirteen session states with no explicit values. Busy is zero, so default(SessionStatus) reads
 * as Busy.
 */
namespace garriTra.Models.Session
{
    public enum SessionStatus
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
