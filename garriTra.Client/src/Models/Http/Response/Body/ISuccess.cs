/*
 * Success content made of a thumbnail and a description text.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
	public interface ISuccess
	{
		string Thumbnail { get; }

		string Description { get; }
	}
}
