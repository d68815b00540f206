/*
 * A color button that also carries a URL icon; it builds on IColorButton and, through it, IButton.
 */
namespace garriTra.Models.Session
{
    public interface IUpgradeButton : IColorButton
    {
        IUrlIcon Icon { get; }
    }
}
