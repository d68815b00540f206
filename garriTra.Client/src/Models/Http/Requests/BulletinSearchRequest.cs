/*
 * Wraps a bulletin SearchRequestModel as Request; [JsonConstructor] makes Json.NET rebuild it
 * through this constructor, the only way to set Request.
 */
using garriTra.Models.Bulletin;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Requests {
    public class BulletinSearchRequest : NormalHttpRequest<SearchRequestModel> {

        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public BulletinSearchRequest(SearchRequestModel request)
            : base(request) {
        }

    }
}
