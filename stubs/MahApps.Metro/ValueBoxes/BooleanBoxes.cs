// Stand-in for MahApps.Metro.ValueBoxes: shared boxed booleans.
namespace MahApps.Metro.ValueBoxes
{
    public static class BooleanBoxes
    {
        public static readonly object TrueBox = true;

        public static readonly object FalseBox = false;

        /// <summary>The shared box for the value, so no new box is made for each set.</summary>
        public static object Box(bool value)
        {
            return value ? TrueBox : FalseBox;
        }
    }
}
