/*
 * Password verification entry that adds an account name to the session account members.
 */
using garriTra.Models.Session;

namespace garriTra.Client.Models.Http.Response.Body
{
	public interface IPasswordVerificationModel : IAccount, INameWithId
	{
		string AccountName { get; }
	}
}
