namespace garriTra.Logger
{
    /// <summary>
    /// The error codes the helpers log with (<see cref="Log.Error(System.Exception, string, bool)"/>
    /// takes the code as its message). Written from its one caller, 041's ClipboardRestoreHelper.
    /// </summary>
    public static class AppErrorCode
    {
        public const string CLIPBOARD_RESTORE_ERROR = "CLIPBOARD_RESTORE_ERROR";
    }
}
