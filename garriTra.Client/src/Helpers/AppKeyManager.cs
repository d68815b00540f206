using garriTra.Core;

namespace garriTra.Client.Helpers
{
    /// <summary>
    /// The device's app key, given by the web service when the device registers (POST /device),
    /// kept in the client's registry settings (group garriTra.Client) across sessions.
    /// </summary>
    public class AppKeyManager
    {
        private const string Group = "garriTra.Client";
        private const string Key = "AppKey";

        public static AppKeyManager Instance { get; } = new AppKeyManager();

        private AppKeyManager()
        {
        }

        public string Value => RegistrySettingsHelper.GetValue(Group, Key) as string;

        public void Save(string appKey)
        {
            RegistrySettingsHelper.SetValue(Group, Key, appKey ?? string.Empty);
        }

        public void Reset()
        {
            Save(string.Empty);
        }
    }
}
