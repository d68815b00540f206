/*
 * Invitation body that ties together awards, status text, protocol, buttons and share data.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
	public interface IInvitations
	{
		IAwards Awards { get; }

		string Status { get; }

		IProtocol Protocol { get; }

		IInvitationButtons Buttons { get; }

		IShare Share { get; }
	}
}
