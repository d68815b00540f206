using System.Collections.Generic;
using Newtonsoft.Json;

namespace garriTra.Models.Client.Session;

/// <summary>
/// Immutable reply wrapper; every value is set once through the JSON constructor, so
/// Newtonsoft.Json must match each parameter name to its property.
/// </summary>
public class Response<T> : IResponse
{
    /// <summary>
    /// Without this attribute the serializer could not build the object, because the properties
    /// have no setters.
    /// </summary>
    [JsonConstructor]
    public Response(int code, string message, long time, T body, List<Action> actions, object traces)
    {
        Body = body;
        Code = code;
        Message = message;
        Traces = traces;
        Actions = actions;
        Time = time;
    }

    /// <summary>
    /// A reply built here: data becomes the body and the time is now, in Unix milliseconds.
    /// </summary>
    public Response(int code, string message, T data)
        : this(code, message, System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), data, null, null)
    {
    }

    public T Body { get; }
    public int Code { get; }
    public string Message { get; }
    public object Traces { get; }
    public long Time { get; }
    public List<Action> Actions { get; }
}
