/*
 * Records an advertisement id and the kind of action taken on it, both set once from JSON through
 * the annotated constructor.
 */
using garriTra.Models.Session;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class AdvertisementTrackModel : IAdvertisementTrackModel
    {
        [JsonConstructor]
        public AdvertisementTrackModel(int id, AdvertisementActionKind action)
        {
            Id = id;
            Action = action;
        }

        #region Implementation of IAdvertisementTrackModel

        /// <summary>
        /// Unlike the string ids of the account models, this id is an int.
        /// </summary>
        public int Id { get; }

        public AdvertisementActionKind Action { get; }

        #endregion
    }
}
