namespace garriTra.Client.ViewModels.About
{
	/// <summary>
	/// Update check states, advancing from Checking to Download, Downloading, Install, or UpToDate
	/// when nothing newer exists.
	/// </summary>
	public enum CheckUpdateStatus
	{
		/// <summary>
		/// 默认状态
		/// </summary>
		Default,
		/// <summary>
		/// 正在检查更新中
		/// </summary>
		Checking,
		/// <summary>
		/// 有更新
		/// </summary>
		Download,
		/// <summary>
		/// 下载中
		/// </summary>
		Downloading,
		/// <summary>
		/// 已下载等待安装
		/// </summary>
		Install,
		/// <summary>
		/// 已经是最新版本
		/// </summary>
		UpToDate
	}
}
