/*
 * Profile content that also supplies placeholder text for a remark field.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
	public interface IEnterpriseProfileContent : IProfileContent
	{
		string RemarkPlaceholder { get; }
	}
}
