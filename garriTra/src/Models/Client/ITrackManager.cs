namespace garriTra.Models.Client
{
    /// <summary>
    /// Read-only values; the interface gives no way to set them.
    /// </summary>
    public interface ITrackManager
    {
        string CampaignMedium { get; }

        string CampaignName { get; }

        string CampaignSource { get; }

        string ClientId { get; }

        /// <summary>
        /// Sent with API requests as the X-LORNERIX-SHUID header.
        /// </summary>
        string Shuid { get; }

        /// <summary>
        /// Sent with API requests as the X-LORNERIX-ACCESS-TOKEN header.
        /// </summary>
        string AccessToken { get; }
    }
}
