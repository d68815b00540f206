/*
 * Groups a response's connection accounts and system accounts into one read-only body.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
	public interface IAccounts
	{
		IAccountConnections Connections { get; }

		IAccountSystems Systems { get; }
	}
}
