/*
 * Describes a subscribed account by its id, name, icon and a visibility flag, all bound once by
 * Json.NET through the constructor parameters.
 */
using garriTra.Models.Session;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    /// <summary>
    /// 订阅账户
    /// </summary>
    public class AccountWithVisible : IAccountWithVisible, IAccount, INameWithId
    {
        [JsonConstructor]
        public AccountWithVisible(string id, string name, PathIconModel icon, bool visible)
        {
            Id = id;
            Name = name;
            Icon = icon;
            Visible = visible;
        }


        public string Id { get; }

        public string Name { get; }

        /// <summary>
        /// The concrete PathIconModel read from JSON is exposed only through the IPathIcon
        /// interface.
        /// </summary>
        public IPathIcon Icon { get; }

        public bool Visible { get; }
    }
}
