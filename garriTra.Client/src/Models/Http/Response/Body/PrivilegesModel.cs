/*
 * Titled group of privileges, built by Newtonsoft through the marked constructor.
 */
using garriTra.Models.Session;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class PrivilegesModel : IPrivileges
    {
        [JsonConstructor]
        public PrivilegesModel(string title, ObservableCollection<PrivilegeModel> items)
        {
            Title = title;
            Items = items;
        }

        public string Title { get; }

        /// <summary>
        /// The ObservableCollection&lt;PrivilegeModel&gt; from the constructor is stored itself and
        /// typed as IEnumerable&lt;IPrivilege&gt; through covariance.
        /// </summary>
        public IEnumerable<IPrivilege> Items { get; }
    }
}
