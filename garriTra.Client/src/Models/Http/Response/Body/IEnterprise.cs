/*
 * Read-only enterprise details from a response, using session-model types for subscription and
 * privileges: identity, status, avatar, text fields, subscription, buttons and privileges.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
	public interface IEnterprise
	{
		string Id { get; }

		string Name { get; }

		string Status { get; }

		string Avatar { get; }

		string StringFormat { get; }

		string Description { get; }

		garriTra.Models.Session.ISubscription Subscription { get; }

		IEnterpriseButtons Buttons { get; }

		garriTra.Models.Session.IPrivileges Privileges { get; }
	}
}
