/*
 * Wraps the list of linked accounts read from a JSON response body.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using garriTra.Models.Session;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    /// <summary>
    /// 账户模型
    /// </summary>
    public class AccountConnectionsModel : IAccountConnections
    {
        /// <summary>
        /// Json.NET builds the items as an ObservableCollection of AccountWithLinkModel, but the
        /// property exposes them only as IEnumerable&lt;IAccountWithLink&gt;. Because no check is
        /// made, a missing items field leaves Items null.
        /// </summary>
        [JsonConstructor]
        public AccountConnectionsModel(ObservableCollection<AccountWithLinkModel> items)
        {
            Items = items;
        }


        public IEnumerable<IAccountWithLink> Items { get; }
    }
}
