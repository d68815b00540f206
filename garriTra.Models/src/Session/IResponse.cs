/*
 * A common response envelope: an error, a list of actions, a long time value and a success flag.
 */
using System.Collections.Generic;

namespace garriTra.Models.Session
{
    public interface IResponse
    {
        IError Error { get; }
        IEnumerable<IAction> Actions { get; }
        long Time { get; }
        bool IsSuccessful { get; }
    }
}
