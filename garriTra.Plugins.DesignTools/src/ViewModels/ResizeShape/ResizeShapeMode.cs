/*
 * Names three resize modes with fixed values: Height 0, Width 1, Size 2.
 */
namespace garriTra.Plugins.DesignTools.ViewModels.ResizeShape
{
    public enum  ResizeShapeMode
    {
        Height = 0,
        Width = 1,
        Size = 2
    }
}
