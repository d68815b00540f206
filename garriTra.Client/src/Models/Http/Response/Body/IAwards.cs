/*
 * Two value-and-format entries, one for current awards and one for exchanged awards.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
	public interface IAwards
	{
		IValueStringFormat Current { get; }

		IValueStringFormat Exchanged { get; }
	}
}
