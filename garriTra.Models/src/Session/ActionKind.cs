/*
 * The kinds of action carried in IAction.Type. Values count up from None at 0, so reordering them
 * changes any numeric JSON form.
 */
namespace garriTra.Models.Session
{
    public enum ActionKind
    {
        None,
        RegisterDevice,
        Update,
        SyncTime,
        GotoUrl,
        GotoEmbedUrl,
        Login,
        Logout,
        OpenUrl,
        ShowAboutWindow,
        OpenFilePath
    }
}
