/*
 * Holds an account as received in a response body and works out once whether its permission flags
 * allow adding, modifying or deleting.
 */
using garriTra.Models.Session;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    /// <summary>
    /// 账户
    /// </summary>
    public class AccountWithStatusModel : IAccountWithStatus, IAccount, INameWithId
    {
        [JsonConstructor]
        public AccountWithStatusModel(
            string id, string name, string loginName, string status,
            AccountPermission permission, PathIconModel icon, string header)
        {
            Id = id;
            Name = name;
            // The value arrives as loginName and is exposed as AccountName, so the parameter must
            // keep the name loginName for Json.NET to bind it.
            AccountName = loginName;
            Status = status;
            Permission = permission;
            Icon = icon;
            Header = header;

            // Each Can flag is computed once with HasFlag, so Permission = Add | Delete gives
            // CanAdd and CanDelete true and CanModify false. The flags cannot drift from
            // Permission, because neither has a setter.
            CanAdd = Permission.HasFlag(AccountPermission.Add);
            CanModify = Permission.HasFlag(AccountPermission.Modify);
            CanDelete = Permission.HasFlag(AccountPermission.Delete);
        }


        public string Id { get; }

        public string Name { get; }

        public string AccountName { get; }

        public string Status { get; }

        public AccountPermission Permission { get; }

        public string Header { get; }

        public IPathIcon Icon { get; }

        public bool CanAdd { get; }

        public bool CanDelete { get; }

        public bool CanModify { get; }
    }
}
