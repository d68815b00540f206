namespace garriTra.Client.Models.Http.Message
{
    /// <summary>
    /// The body of a pushed message (the code of a sign-in, the address to go to...).
    /// </summary>
    public interface IMessageBody
    {
    }
}
