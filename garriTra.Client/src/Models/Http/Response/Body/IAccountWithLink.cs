/*
 * Account entry with status and permission details, plus a link string.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
	public interface IAccountWithLink : IAccountWithStatus, garriTra.Models.Session.IAccount, garriTra.Models.Session.INameWithId
	{
		string Link { get; }
	}
}
