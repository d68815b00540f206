/*
 * Holds password verification entries typed as PasswordVerificationModel items.
 */
using System.Collections.Generic;

namespace garriTra.Client.Models.Http.Response.Body
{
	public interface IPasswordVerificationsModel
	{
		IEnumerable<PasswordVerificationModel> Items { get; }
	}
}
