/*
 * Read-only list of area codes, with a default code and a default entry exposed separately.
 */
using System.Collections.Generic;

namespace garriTra.Client.Models.Http.Response.Body
{
	public interface IAreaCodes
	{
		IEnumerable<IAreaCode> Items { get; }

		string DefaultCode { get; }

		IAreaCode DefaultItem { get; }
	}
}
