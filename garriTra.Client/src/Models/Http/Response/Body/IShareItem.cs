/*
 * Share item with an icon, a format string and a QR code visibility flag.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
	public interface IShareItem : garriTra.Models.Session.INameWithId
	{
		garriTra.Models.Session.IPathIcon Icon { get; }

		string StringFormat { get; }

		bool IsQrCodeVisible { get; }

		/// <summary>
		/// Returns a string built from the title, description, url and image arguments.
		/// </summary>
		string BuildUrl(string title, string description, string url, string image);
	}
}
