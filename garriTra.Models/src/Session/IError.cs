/*
 * Error details: a numeric code, a message, and traces typed as plain object.
 */
namespace garriTra.Models.Session
{
    public interface IError
    {
        int Code { get; }
        string Message { get; }
        object Traces { get; }
    }
}
