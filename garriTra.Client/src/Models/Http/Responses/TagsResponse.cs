/*
 * Reply envelope carrying the TagsResponseModel from the Tag models, not the Bulletin type of that
 * name.
 */
using garriTra.Models.Tag;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class TagsResponse : NormalHttpRespone<TagsResponseModel> {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TagsResponse() { }

        /// <summary>
        /// Json.NET deserializes through this constructor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public TagsResponse(int serverTime, ErrorCode errno, string error, TagsResponseModel response)
           : base(serverTime, errno, error, response) { }
    }
}
