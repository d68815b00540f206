/*
 * Response body listing linked accounts plus a password entry that has a visibility flag.
 */
using System.Collections.Generic;

namespace garriTra.Client.Models.Http.Response.Body
{
	public interface IAccountSystems
	{
		IEnumerable<IAccountWithLink> Items { get; }

		IAccountWithVisible Password { get; }
	}
}
