/*
 * Request body carrying the lower-cased channel name for GetLatestPackage.
 */
namespace garriTra.Client.About.Models
{
    public record UpdateChannelModel(string Channel);
}
