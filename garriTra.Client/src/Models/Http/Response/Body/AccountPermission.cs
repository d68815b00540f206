namespace garriTra.Client.Models.Http.Response.Body
{
	/// <summary>
	/// Flags: rights combine by bitwise OR, so Add|Modify is 5 and Deny (0) means no rights.
	/// </summary>
	[System.Flags]
	public enum AccountPermission
	{
		/// <summary>
		/// 拒绝
		/// </summary>
		Deny = 0,
		/// <summary>
		/// 新增
		/// </summary>
		Add = 1,
		/// <summary>
		/// 删除
		/// </summary>
		Delete = 2,
		/// <summary>
		/// 修改
		/// </summary>
		Modify = 4
	}
}
