namespace garriTra.Controls.Models
{
	/// <summary>
	/// A dialog model that works on the active presentation and window.
	/// </summary>
	public interface IMetroFuncDialogModel : IMetroDialogModel, IMetroFuncModel
	{
	}

	/// <summary>
	/// A flyout model that works on the active presentation and window.
	/// </summary>
	public interface IMetroFuncFlyoutModel : IMetroFuncDialogModel, IMetroFlyoutModel
	{
	}
}
