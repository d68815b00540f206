/*
 * Reply envelope carrying the Bulletin namespace's TagsResponseModel; TagsResponse uses the
 * same-named type from the Tag models.
 */
using garriTra.Models.Bulletin;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class BulletinTagsResponse : NormalHttpRespone<TagsResponseModel> {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BulletinTagsResponse() { }

        /// <summary>
        /// Json.NET builds instances through this constructor by parameter name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public BulletinTagsResponse(int serverTime, ErrorCode errno, string error, TagsResponseModel response)
            : base(serverTime, errno, error, response) { }
    }
}
