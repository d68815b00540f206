/*
 * Extends the status-bearing account model with a link and an AccountNameMode, both set once from
 * the JSON body.
 */
using garriTra.Client.Controls;
using garriTra.Models.Session;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class AccountWithLinkModel : AccountWithStatusModel, IAccountWithLink
    {
        /// <summary>
        /// Json.NET matches these parameter names to JSON properties. Every value except link and
        /// mode is forwarded to the base constructor, which also derives the permission flags.
        /// </summary>
        [JsonConstructor]
        public AccountWithLinkModel(
            string id, string name, string loginName, string status,
            AccountPermission permission, PathIconModel icon,
            string link,
            AccountNameMode mode, string header)
            : base(id, name, loginName, status, permission, icon, header)
        {
            Link = link;
            Mode = mode;
        }


        public AccountNameMode Mode { get; }


        public string Link { get; }
    }
}
