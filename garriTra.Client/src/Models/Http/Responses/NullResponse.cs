/*
 * Reply envelope with an untyped Response: as object, it receives whatever Json.NET reads for that
 * field, without a model class.
 */
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class NullResponse : NormalHttpRespone<object> {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NullResponse() { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public NullResponse(int serverTime, ErrorCode errno, string error, object response)
            : base(serverTime, errno, error, response) { }
    }
}
