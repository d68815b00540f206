namespace garriTra.Themes.Extensions.Models
{
    /// <summary>
    /// A flyout that acts on the active presentation and window of PowerPoint.
    /// </summary>
    public interface IMetroFuncFlyoutModel : IMetroFuncDialogModel, IMetroFlyoutModel
    {
    }
}
