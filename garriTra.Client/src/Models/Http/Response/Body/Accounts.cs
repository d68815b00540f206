/*
 * Immutable response-body models that Newtonsoft.Json builds through their [JsonConstructor]
 * constructors, with AccountSystemsModel nested inside AccountsModel. Constructor parameters use
 * concrete types so the deserializer knows what to create. Fields and getters expose only the
 * interfaces.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class AccountSystemsModel : IAccountSystems
    {
        /// <summary>
        /// Newtonsoft.Json binds the JSON properties items and password to these parameters by
        /// name. The ObservableCollection is then kept only as an IEnumerable.
        /// </summary>
        [JsonConstructor]
        public AccountSystemsModel(
            ObservableCollection<AccountWithLinkModel> items,
            AccountWithVisible password)
        {
            this.items = items;
            this.password = password;
        }

        private readonly IEnumerable<IAccountWithLink> items;
        private readonly IAccountWithVisible password;

        public IEnumerable<IAccountWithLink> Items
        {
            get { return items; }
        }

        public IAccountWithVisible Password
        {
            get { return password; }
        }
    }

    public class AccountsModel : IAccounts
    {
        private readonly IAccountConnections connections;
        private readonly IAccountSystems systems;

        /// <summary>
        /// A missing connections or systems object in the JSON reaches this constructor as null and
        /// is stored without checks.
        /// </summary>
        [JsonConstructor]
        public AccountsModel(
            AccountConnectionsModel connections,
            AccountSystemsModel systems)
        {
            this.connections = connections;
            this.systems = systems;
        }

        public IAccountConnections Connections
        {
            get { return connections; }
        }

        public IAccountSystems Systems
        {
            get { return systems; }
        }
    }
}
