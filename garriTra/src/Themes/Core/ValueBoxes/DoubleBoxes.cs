/*
 * Pre-boxed doubles 0.0 and 100.0, reused wherever an object value is needed.
 */
namespace garriTra.Themes.Core.ValueBoxes
{
    public static class DoubleBoxes
    {
        public static object Double0Box;
        public static object Double100Box;

        static DoubleBoxes()
        {
            Double0Box = 0.0;
            Double100Box = 100.0;
        }
    }
}
