/*
 * Models an enterprise from a response body and builds a display Description by filling
 * StringFormat with the id, name and status.
 */
using System;
using garriTra.Models.Session;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    /// <summary>
    /// 企业模型
    /// </summary>
    public class EnterpriseModel : IEnterprise
    {
        public EnterpriseModel(
            string id, string name, string status, string avatar, string stringFormat, SubscriptionModel subscription,
            EnterpriseButtons buttons, PrivilegesModel privileges)
        {
            Id = id;
            Name = name;
            Avatar = avatar;
            Status = status;
            StringFormat = stringFormat;
            Subscription = subscription;
            Buttons = buttons;
            Privileges = privileges;
            // string.Format throws on a null or malformed format, or on one such as "{3}" that
            // asks for a fourth argument. The exception is swallowed, so Description stays null
            // and construction still succeeds.
            try
            {
                // Placeholders {0}, {1} and {2} take id, name and status in that order. For
                // example, the format "{1} ({2})" with name North and status open gives "North
                // (open)". Avatar is never part of the text.
                Description = string.Format(StringFormat, id, name, status);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        public string Id { get; }

        public string Name { get; }

        public string Status { get; }

        public string Avatar { get; }

        public string StringFormat { get; }

        public string Description { get; }

        public ISubscription Subscription { get; }

        public IEnterpriseButtons Buttons { get; }

        public IPrivileges Privileges { get; }
    }
}
