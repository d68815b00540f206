/*
 * Internal axis choice: X is 0, the default, and Y is 1.
 */
namespace Geometry
{
    internal enum Axis
    {
        X,
        Y
    }
}
