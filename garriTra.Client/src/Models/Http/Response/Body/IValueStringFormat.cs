/*
 * An integer value together with a format string and a concatenation string.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
	public interface IValueStringFormat
	{
		int Value { get; }

		string StringFormat { get; }

		string ConcatString { get; }
	}
}
