/*
 * Extension methods that compare doubles by their absolute difference, with the tolerance itself
 * counting as equal; IsApproximatelyEqual fixes the tolerance at 0.0001.
 */
using System;

namespace DoubleExtensionMethods
{  
  internal static class DoubleComparisonExtensions 
  {
    const double delta = 0.0001;
    internal static bool IsApproximatelyEqual(this double lhs, double rhs) =>
       IsWithinTolerance(lhs,rhs,delta);
    internal static bool IsWithinTolerance(this double lhs, double rhs, double delta) =>
       Math.Abs(lhs-rhs) <= delta;
  }
}
