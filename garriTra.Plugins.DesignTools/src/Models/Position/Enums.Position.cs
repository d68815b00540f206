/*
 * Position modes stored as bit flags, so they can be combined.
 */
namespace garriTra.Plugins.DesignTools.Models.Position
{
    [System.Flags]
    public enum PositionMode
    {
        /// <summary>
        /// Each single mode uses its own bit, so Left | Top gives 0x9.
        /// </summary>
        Left = 0x1,
        Center = 0x2,
        Right = 0x4,
        Top = 0x8,
        Middle = 0x10,
        Bottom = 0x20,
        Horizontal = 33,
        Vertical = 34,
        Both = 35
    }
}
