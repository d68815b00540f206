/*
 * Pre-boxed ints 0 and 100, reused wherever an object value is needed.
 */
namespace garriTra.Themes.Core.ValueBoxes
{
    public static class IntBoxes
    {
        public static object Int0Box;
        public static object Int100Box;
        static IntBoxes()
        {
            Int0Box = 0;
            Int100Box = 100;
        }
    }
}
