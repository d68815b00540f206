/*
 * Invited users with separate invited and premium counts, the user entries and prompt lines.
 */
using System.Collections.Generic;

namespace garriTra.Client.Models.Http.Response.Body
{
	public interface IInvitedUsers
	{
		int InvitedCount { get; }

		int PremiumCount { get; }

		IEnumerable<IInvitedUser> Items { get; }

		IEnumerable<string> Prompt { get; }
	}
}
