/*
 * Wraps a ChangeBindingRequestModel as Request; [JsonConstructor] makes Json.NET rebuild it
 * through this constructor, the only way to set Request.
 */
using garriTra.Models.User.Account;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Requests {
    public class ChangeBindingRequest : NormalHttpRequest<ChangeBindingRequestModel> {

        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public ChangeBindingRequest(ChangeBindingRequestModel request)
            : base(request) {
        }

    }
}
