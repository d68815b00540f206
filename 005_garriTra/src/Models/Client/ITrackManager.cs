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
    }
}
