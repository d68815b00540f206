/*
 * A service response: a code, a message, traces, a long Time and a list of Actions.
 */
using System.Collections.Generic;

namespace garriTra.Models.Client.Session
{
    public interface IResponse
    {
        int Code { get; }

        string Message { get; }

        object Traces { get; }

        long Time { get; }

        List<Action> Actions { get; }
    }
}
