/*
 * One invited user from a response, with name, invitation time and status text.
 */
using System;

namespace garriTra.Client.Models.Http.Response.Body
{
	public interface IInvitedUser
	{
		string Username { get; }

		DateTime InvitedTime { get; }

		string Status { get; }
	}
}
