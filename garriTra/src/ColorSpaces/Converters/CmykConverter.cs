/*
 * Converts RGB to CMYK through CMY, taking the smallest CMY channel as K and rescaling the rest;
 * the reverse folds K back into CMY before the CMY-to-RGB step.
 */
using System;

namespace ColorSpaces.Converters
{
    public static class CmykConverter
    {

        public static ICmyk ToCmyk(this IRgb color)
        {
            var r = new Cmy();
            r.Initialize(color);

            double K = 1;
            if (r.C < K)
            {
                K = r.C;
            }

            if (r.M < K)
            {
                K = r.M;
            }

            if (r.Y < K)
            {
                K = r.Y;
            }

            double C, M, Y;

            // K of 1 is black, where 1 - K is zero, so C, M and Y become 0 instead of being
            // divided.
            if ((K).Equals(1))
            {
                C = 0;
                M = 0;
                Y = 0;
            }
            else
            {
                // Example: C 0.5, M 0.2, Y 0.6 gives K 0.2 and C 0.3 / 0.8 = 0.375.
                C = (r.C - K) / (1 - K);
                M = (r.M - K) / (1 - K);
                Y = (r.Y - K) / (1 - K);
            }

            return new Cmyk(C, M, Y, K);
        }

        public static IRgb ToRgb(this ICmyk cmyk)
        {
            double K = cmyk.K;
            var r = new Cmy((cmyk.C * (1 - K)) + K, (cmyk.M * (1 - K)) + K, (cmyk.Y * (1 - K)) + K);
            return r.ToRgb();
        }
    }
}
