/*
 * Buttons for an enterprise: a plain join button, a dialog button for leaving, and two action
 * buttons for manage and ad.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
	public interface IEnterpriseButtons
	{
		garriTra.Models.Session.IButton JoinButton { get; }

		garriTra.Models.Session.IDialogButton LeaveButton { get; }

		garriTra.Models.Session.IActionButton ManageButton { get; }

		garriTra.Models.Session.IActionButton AdButton { get; }
	}
}
