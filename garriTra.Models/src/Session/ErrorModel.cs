/*
 * Immutable error read from JSON. Response<T> treats a missing error or Code 0 as success.
 */
using Newtonsoft.Json;

namespace garriTra.Models.Session
{
    public class ErrorModel : IError
    {
        private readonly int _code;
        private readonly string _message;
        private readonly object _traces;

        [JsonConstructor]
        public ErrorModel(int code, string message, object traces)
        {
            _code = code;
            _message = message;
            _traces = traces;
        }

        public int Code => _code;

        public string Message => _message;

        public object Traces => _traces;
    }
}
