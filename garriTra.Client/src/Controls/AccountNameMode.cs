namespace garriTra.Client.Controls
{
	/// <summary>
	/// Chooses which kinds of account name the input accepts; Both is the default value zero.
	/// </summary>
	public enum AccountNameMode
	{
		Both,
		#region 描述
		/// <summary>
		/// 邮箱
		/// </summary>
		#endregion
		Email,
		#region 描述
		/// <summary>
		/// 手机号码
		/// </summary>
		#endregion
		Phone
	}
}
