/*
 * Reply envelope carrying the Bulletin namespace's ItemsResponseModel, not the same-named Content
 * type.
 */
using garriTra.Models.Bulletin;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class BulletinItemsResponse : NormalHttpRespone<ItemsResponseModel> {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BulletinItemsResponse() { }

        /// <summary>
        /// Json.NET deserializes through this constructor, the only way to fill the properties.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public BulletinItemsResponse(int serverTime, ErrorCode errno, string error, ItemsResponseModel response)
            : base(serverTime, errno, error, response) { }
    }
}
