/*
 * Yields integer sequences like a for loop with an inclusive end bound.
 */
using System.Collections.Generic;

namespace garriTra.Plugins.JoinImages.Extensions
{
    public static class EnumerateEx
    {
        /// <summary>
        /// Starts at zero, so For(3) yields 0, 1, 2, 3.
        /// </summary>
        public static IEnumerable<int> For(int toValue, int stepValue = 1)
        {
            return For(0, toValue, stepValue);
        }

        public static IEnumerable<int> For(int fromValue, int toValue, int stepValue = 1)
        {
            // A zero step yields fromValue endlessly, so callers must limit the sequence
            // themselves.
            if (stepValue == 0)
            {
                while (true)
                {
                    yield return fromValue;
                }
            }
            else if (stepValue > 0)
            {
                // Inclusive bound: For(1, 7, 3) yields 1, 4, 7, and For(1, 8, 3) also stops after
                // 7.
                while (fromValue <= toValue)
                {
                    yield return fromValue;
                    fromValue += stepValue;
                }
            }
            else
            {
                // Counts down inclusively: For(5, 0, -2) yields 5, 3, 1.
                while (fromValue >= toValue)
                {
                    yield return fromValue;
                    fromValue += stepValue;
                }
            }

        }
    }
}
