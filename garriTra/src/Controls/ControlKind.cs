/*
 * Internal kind enumeration with a single member, Control, whose value is 0.
 */
namespace Controls
{
    internal enum ControlKind
    {
        Control
    }
}
