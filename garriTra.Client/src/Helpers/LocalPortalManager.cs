using garriTra.Client.Models.Http.Response.Body;
using garriTra.Core;
using garriTra.Models.Helpers;

namespace garriTra.Client.Helpers
{
    /// <summary>
    /// The portal (the web service's addresses) last fetched from GET /portal, kept per user in the
    /// client's registry settings (group garriTra.Client), so a start skips the fetch while the same
    /// user is signed in.
    /// </summary>
    public class LocalPortalManager
    {
        private const string Group = "garriTra.Client";
        private const string Key = "Portal";

        public static LocalPortalManager Instance { get; } = new LocalPortalManager();

        private LocalPortalManager()
        {
        }

        /// <summary>
        /// The stored portal of this user (null for no user), else null.
        /// </summary>
        public LocalPortal Get(string userId)
        {
            var text = RegistrySettingsHelper.GetValue(Group, Key) as string;
            if (string.IsNullOrEmpty(text))
                return null;
            var local = JsonHelper.Deserialize<LocalPortal>(text);
            return local != null && local.UserId == userId ? local : null;
        }

        public void Save(string userId, PortalModel portal)
        {
            RegistrySettingsHelper.SetValue(Group, Key, JsonHelper.Serialize(new LocalPortal { UserId = userId, Portal = portal }));
        }

        public void Reset()
        {
            RegistrySettingsHelper.SetValue(Group, Key, string.Empty);
        }

        public class LocalPortal
        {
            public string UserId { get; set; }

            public PortalModel Portal { get; set; }
        }
    }
}
