using garriTra.Client.Helpers;
using garriTra.Client.Models;
using garriTra.Models.Client;
using Settings = garriTra.Client.Properties.Settings;

namespace garriTra.Client.Core.Models
{
    /// <summary>
    /// The tracking values sent with the add-in's API requests: the campaign and client id from the
    /// client's settings of the same names, the device's hardware id, and the signed-in user's token.
    /// </summary>
    public class TrackManager : ITrackManager
    {
        public static TrackManager Instance { get; } = new TrackManager();

        public string CampaignMedium => Settings.Default.CampaignMedium;

        public string CampaignName => Settings.Default.CampaignName;

        public string CampaignSource => Settings.Default.CampaignSource;

        public string ClientId => Settings.Default.ClientId;

        public string Shuid => DeviceInfo.Instance.HardwareId;

        public string AccessToken => UserTokenManager.Instance.Value?.SessionId;
    }
}
