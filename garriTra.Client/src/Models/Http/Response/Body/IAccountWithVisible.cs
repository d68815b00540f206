/*
 * Session account entry with a Visible flag next to its name and id.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
	public interface IAccountWithVisible : garriTra.Models.Session.IAccount, garriTra.Models.Session.INameWithId
	{
		bool Visible { get; }
	}
}
