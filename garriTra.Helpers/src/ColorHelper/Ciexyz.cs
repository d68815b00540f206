/*
 * Holds a CIE XYZ colour with each component clamped between 0 and the D65 white point, both in
 * the constructor and in the setters. ToRgb applies a linear 3x3 matrix and an sRGB-style gamma
 * curve, then turns the results into bytes by way of formatted text. ToCieLab divides by D65 and
 * applies the piecewise cube-root function Fxyz. CieLab.ToRgb relies on this type for its last
 * step.
 */
using System;
using System.Runtime.CompilerServices;

namespace garriTra.Helpers.ColorHelper
{
    public struct Ciexyz
    {
        public static readonly Ciexyz Empty = new Ciexyz();
        /// <summary>
        /// This is the reference white, and its three values are also the upper clamp limits used
        /// by the constructor and the setters.
        /// </summary>
        public static readonly Ciexyz D65 = new Ciexyz(0.9505d, 1d, 1.0890d);

        private double x;
        private double y;
        private double z;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator ==(Ciexyz item1, Ciexyz item2)
        {
            return item1.X == item2.X && item1.Y == item2.Y && item1.Z == item2.Z;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator !=(Ciexyz item1, Ciexyz item2)
        {
            return item1.X != item2.X || item1.Y != item2.Y || item1.Z != item2.Z;
        }


        public double X
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return x; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { x = value > 0.9505d ? 0.9505d : value < 0d ? 0d : value; }
        }

        public double Y
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return y; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { y = value > 1d ? 1d : value < 0d ? 0d : value; }
        }

        public double Z
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return z; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { z = value > 1.089d ? 1.089d : value < 0d ? 0d : value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Ciexyz(double x, double y, double z)
        {
            // The constructor writes the fields directly but repeats the setters' clamps, so the
            // constructor and setters both keep components within 0 and D65.
            this.x = x > 0.9505d ? 0.9505d : x < 0d ? 0d : x;
            this.y = y > 1d ? 1d : y < 0d ? 0d : y;
            this.z = z > 1.089d ? 1.089d : z < 0d ? 0d : z;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Rgb ToRgb()
        {
            var tempdouble = new double[3];
            var c = new double[3];
            // Linear RGB comes from a 3x3 matrix here, and out-of-gamut colours can give channels
            // below 0 or above 1 at this point.
            tempdouble[0] = X * 3.2410d - Y * 1.5374d - Z * 0.4986d;
            tempdouble[1] = -X * 0.9692d + Y * 1.8760d - Z * 0.0416d;
            tempdouble[2] = X * 0.0556d - Y * 0.2040d + Z * 1.0570d;

            for (var n = 0; n < 3; n++)
            {
                // Values at or below 0.0031308 take the linear 12.92 slope and the rest take the
                // 1/2.4 power curve. A negative channel falls into the linear branch, so Math.Pow
                // never gets a negative base.
                c[n] = tempdouble[n] <= 0.0031308d ? (12.92d * tempdouble[n]) : (1.055 * Math.Pow(tempdouble[n], 1d / 2.4d) - 0.055d);
            }

            // Each channel is scaled to 0–255, formatted to two decimals and parsed back with the
            // current culture, clamped to 0–255, then truncated by the byte cast. For example, 0.5
            // gives 127.5, which becomes byte 127.
            byte red = (byte)Math.Max(0d, Math.Min(255d, double.Parse((c[0] * 255).ToString("##0.00"))));
            byte green = (byte)Math.Max(0d, Math.Min(255d, double.Parse((c[1] * 255).ToString("##0.00"))));
            byte blue = (byte)Math.Max(0d, Math.Min(255d, double.Parse((c[2] * 255).ToString("##0.00"))));

            return new Rgb(red, green, blue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CieLab ToCieLab()
        {
            var cieLab = CieLab.Empty;
            // For example, D65 itself gives each ratio 1 and Fxyz(1)=1, so L=100 and A=B=0. A zero
            // input gives Fxyz(0)=16/116, so L=0.
            cieLab.L = 116.0d * Fxyz(Y / D65.Y) - 16d;
            cieLab.A = 500.0d * (Fxyz(X / D65.X) - Fxyz(Y / D65.Y));
            cieLab.B = 200.0d * (Fxyz(Y / D65.Y) - Fxyz(Z / D65.Z));
            return cieLab;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double Fxyz(double t)
        {
            // Above 0.008856 the cube root is used, and below it the linear part 7.787t + 16/116
            // replaces the steep cube root near zero.
            return (t > 0.008856d) ? Math.Pow(t, 1d / 3d) : (7.787d * t + 16d / 116d);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            return this == (Ciexyz)obj;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // The three component hashes are XORed, which stays consistent with the exact ==
            // comparison.
            return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
        }
    }
}
