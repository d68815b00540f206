/*
 * Read-only account entry from a response, giving account name, status text, header and permission
 * details.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
	public interface IAccountWithStatus : garriTra.Models.Session.IAccount, garriTra.Models.Session.INameWithId
	{
		string AccountName { get; }

		string Status { get; }

		/// <summary>
		/// A flags value in which Add (1), Delete (2) and Modify (4) combine and Deny is zero.
		/// </summary>
		AccountPermission Permission { get; }

		string Header { get; }

		bool CanAdd { get; }

		bool CanDelete { get; }

		bool CanModify { get; }
	}
}
