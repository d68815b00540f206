/*
 * Immutable response envelope holding a body, an optional error, optional actions and a Time
 * value. The constructor is protected, so instances come from subclasses or from Json.NET through
 * JsonConstructor.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace garriTra.Models.Session
{
    public class Response<T> : IResponse
    {
        private readonly T _body;
        private readonly IError _error;
        private readonly IEnumerable<IAction> _actions;
        private readonly long _time;
        private readonly bool _isSuccessful;

        [JsonConstructor]
        protected Response(T body, long time, ErrorModel error = null, List<ActionModel> actions = null)
        {
            _body = body;
            _error = error;
            _actions = actions;
            _time = time;
            // Success is fixed at construction: a missing error or Code 0 counts as success, while
            // Code 404 gives false. Error and Actions are null when absent from JSON.
            _isSuccessful = Error == null || Error.Code == 0;
        }

        public T Body => _body;

        public IError Error => _error;

        public IEnumerable<IAction> Actions => _actions;

        public long Time => _time;

        public bool IsSuccessful => _isSuccessful;
    }
}
