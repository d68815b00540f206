namespace garriTra.Themes.Extensions.Models
{
    /// <summary>
    /// A dialog that acts on the active presentation and window of PowerPoint.
    /// </summary>
    public interface IMetroFuncDialogModel : IMetroDialogModel, IMetroFuncModel
    {
    }
}
