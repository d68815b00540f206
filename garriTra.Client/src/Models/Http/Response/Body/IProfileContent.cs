/*
 * Profile form content: thumbnail, title, code field placeholder and a colored submit button.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
	public interface IProfileContent
	{
		string Thumbnail { get; }

		string Title { get; }

		string CodePlaceholder { get; }

		garriTra.Models.Session.IColorButton Submit { get; }
	}
}
