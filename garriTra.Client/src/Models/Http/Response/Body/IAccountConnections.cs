/*
 * Read-only response body listing accounts that carry a link.
 */
using System.Collections.Generic;

namespace garriTra.Client.Models.Http.Response.Body
{
	public interface IAccountConnections
	{
		IEnumerable<IAccountWithLink> Items { get; }
	}
}
