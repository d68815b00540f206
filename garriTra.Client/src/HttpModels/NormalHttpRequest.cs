/*
 * Abstract HTTP envelopes: responses hold server time, an error code and message beside a typed
 * payload, while requests wrap a typed payload that subclasses supply.
 */
using garriTra.Client.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace garriTra.Client.HttpModels
{
    public abstract class NormalHttpRespone<T> : INormalHttpResponse
    {
        public int ServerTime { get; set; }
        public ErrorCode Errno { get; set; }
        public string Error { get; set; }
        public abstract T Response { set; get; }
    }

    public abstract class NormalHttpRequest<T> : INormalHttpRequest
    {
        public override string ToString()
        {
            // Camel-case naming applies to every property, nested ones included, so the payload is
            // emitted under a "request" key.
            JsonSerializerSettings jsonSerializerSettings =
                new JsonSerializerSettings {ContractResolver = new CamelCasePropertyNamesContractResolver()};
            return JsonConvert.SerializeObject(this,jsonSerializerSettings);
        }

        public abstract T Request { get; set; }
    }
}
