/*
 * Flag set of positions: six single powers of two from 1 to 32, plus combined values 33, 34 and
 * 35.
 */
using System;

namespace garriTra.Plugins.DesignTools.Models.Position
{
    [Flags]
    public enum PositionMode
    {
        Left = 1,

        Center = 2,

        Right = 4,

        Top = 8,

        Middle = 16,

        Bottom = 32,

        Horizontal = 33,

        Vertical = 34,

        Both = 35,
    }
}
