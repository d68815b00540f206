/*
 * Stores saved login details, namely an account type, account name, password and remember-me flag,
 * all read-only after construction.
 */
using Newtonsoft.Json;

namespace garriTra.Client.Models
{
    public class LoginSetting
    {
        /// <summary>
        /// This constructor leaves every property at its default, so the strings are null and
        /// IsRememberMe is false.
        /// </summary>
        public LoginSetting()
        {
        }

        public LoginSetting(string accountName, string password, bool isRememberMe)
        {
            AccountName = accountName;
            Password = password;
            IsRememberMe = isRememberMe;
        }

        /// <summary>
        /// Json.NET uses this four-argument form. It chains to the three-argument constructor
        /// first, so AccountType is the only value set here.
        /// </summary>
        [JsonConstructor]
        public LoginSetting(string accountType, string accountName, string password,
            bool isRememberMe) : this(accountName, password, isRememberMe)
        {
            AccountType = accountType;
        }

        public string AccountType { get; }

        public string AccountName { get; }

        public string Password { get; }

        public bool IsRememberMe { get; }
    }
}
