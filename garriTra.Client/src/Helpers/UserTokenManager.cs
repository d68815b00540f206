using garriTra.Client.Models.Http.Response.Body;
using garriTra.Core;

namespace garriTra.Client.Helpers
{
    /// <summary>
    /// The signed-in user's token (the session id the web service gives for a sign-in code), kept in
    /// the client's registry settings (group garriTra.Client) so the next start is still signed in.
    /// </summary>
    public class UserTokenManager
    {
        private const string Group = "garriTra.Client";
        private const string Key = "UserToken";

        public static UserTokenManager Instance { get; } = new UserTokenManager();

        private UserTokenManager()
        {
        }

        /// <summary>
        /// Null when no user is signed in on this machine.
        /// </summary>
        public IUserToken Value
        {
            get
            {
                var sessionId = RegistrySettingsHelper.GetValue(Group, Key) as string;
                return string.IsNullOrEmpty(sessionId) ? null : new UserTokenModel(sessionId);
            }
        }

        public void Save(IUserToken value)
        {
            RegistrySettingsHelper.SetValue(Group, Key, value?.SessionId ?? string.Empty);
        }

        public void Reset()
        {
            Save(null);
        }
    }
}
