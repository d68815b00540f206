/*
 * Kinds of session action; None is 0, so it is the default value.
 */
namespace garriTra.Models.Client.Session
{
    public enum ActionKind
    {
        None,
        ResetSession,
        RefreshSession,
        GotoUrl,
        GotoEmbedUrl,
        Login,
        Logout
    }
}
