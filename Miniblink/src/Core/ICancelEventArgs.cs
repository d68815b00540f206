namespace Miniblink.Core
{
    /// <summary>
    /// Event data a handler can set Cancel on; the raiser reads it back after all handlers ran.
    /// </summary>
    public interface ICancelEventArgs
    {
        bool Cancel { get; set; }
    }
}
