/*
 * Wraps an AddBindingRequestModel as Request; [JsonConstructor] makes Json.NET rebuild it through
 * this constructor, the only way to set Request.
 */
using garriTra.Models.User.Account;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Requests {
    public class AddBindingRequest : NormalHttpRequest<AddBindingRequestModel> {

        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public AddBindingRequest(AddBindingRequestModel request)
            : base(request) {
        }

    }
}
