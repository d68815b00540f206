/*
 * Immutable tracking record pairing an integer id with a TrackActionKind action, filled by
 * Newtonsoft.Json through its constructor by parameter name.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
    using garriTra.Models.Session;
    using Newtonsoft.Json;

    public class TrackModel : ITrackModel
    {
        [JsonConstructor]
        public TrackModel(
            int id,
            TrackActionKind action)
        {
            Id = id;
            Action = action;
        }

        public int Id { get; }
        public TrackActionKind Action { get; }
    }
}
