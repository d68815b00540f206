/*
 * Invitation ad description paired with a WPF media color.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
	public interface IInvitationAd
	{
		string Description { get; }

		global::System.Windows.Media.Color Color { get; }
	}
}
