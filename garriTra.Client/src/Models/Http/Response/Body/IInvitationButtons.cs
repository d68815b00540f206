/*
 * Redeem and view buttons for invitations, both typed as session-model buttons.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
	public interface IInvitationButtons
	{
		garriTra.Models.Session.IButton RedeemButton { get; }

		garriTra.Models.Session.IButton ViewButton { get; }
	}
}
