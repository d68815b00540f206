/*
 * Reply envelope carrying the Content namespace's ItemsResponseModel, distinct from the Bulletin
 * type of the same name.
 */
using garriTra.Models.Content;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class ContentItemsResponse : NormalHttpRespone<ItemsResponseModel> {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ContentItemsResponse() { }

        /// <summary>
        /// Json.NET deserializes through this constructor, since Response has no setter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public ContentItemsResponse(int serverTime, ErrorCode errno, string error, ItemsResponseModel response)
            : base(serverTime, errno, error, response) { }
    }
}
