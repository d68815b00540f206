/*
 * One area code entry from a response, with code, display name and abbreviation.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
	public interface IAreaCode
	{
		string Code { get; }

		string Name { get; }

		string Abbr { get; }
	}
}
