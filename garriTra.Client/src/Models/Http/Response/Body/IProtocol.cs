/*
 * Protocol reference made of a link and an image URL.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
	public interface IProtocol
	{
		string Link { get; }

		string ImageUrl { get; }
	}
}
