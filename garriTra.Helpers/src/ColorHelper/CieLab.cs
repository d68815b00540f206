/*
 * Holds a CIE L*a*b* colour as three doubles and converts it to RGB by way of Ciexyz. ToRgb
 * inverts the Lab formulas against the D65 white point and builds a Ciexyz, whose constructor
 * clamps each component. Ciexyz.ToRgb then applies the matrix and gamma steps. Equality compares
 * all three components exactly, and the hash combines the same three values.
 */
using System.Runtime.CompilerServices;

namespace garriTra.Helpers.ColorHelper
{
    public struct CieLab
    {
        /// <summary>
        /// Empty is default(CieLab), and Ciexyz.ToCieLab starts from it before filling in each
        /// property.
        /// </summary>
        public static readonly CieLab Empty = new CieLab();

        private double l;
        private double a;
        private double b;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator ==(CieLab item1, CieLab item2)
        {
            // This is an exact floating-point comparison, so values that differ only by rounding
            // are unequal, and a NaN component makes a value unequal to itself.
            return item1.L == item2.L && item1.A == item2.A && item1.B == item2.B;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator !=(CieLab item1, CieLab item2)
        {
            return item1.L != item2.L || item1.A != item2.A || item1.B != item2.B;
        }


        public double L
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return l; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { l = value; }
        }

        public double A
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return a; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { a = value; }
        }

        public double B
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return b; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { b = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CieLab(double l, double a, double b) : this()
        {
            this.L = l;
            this.A = a;
            this.B = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Rgb ToRgb()
        {
            // Lab goes to XYZ here and XYZ goes to RGB in Ciexyz, so Ciexyz's clamping applies
            // before the RGB matrix.
            return ToCiexyz(L, A, B).ToRgb();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Ciexyz ToCiexyz(double L, double a, double b)
        {
            // Epsilon 6/29 (about 0.2069) is where the cube branch meets the linear branch. Below
            // it, each component is 3·Epsilon²·(f − 16/116) times the matching white-point value.
            double Epsilon = 6d / 29d;
            var fy = (L + 16) / 116;
            var fx = fy + (a / 500);
            var fz = fy - (b / 200);

            return new Ciexyz((fx > Epsilon ? Ciexyz.D65.X * (fx * fx * fx) : (fx - 16d / 116) * 3 * (Epsilon * Epsilon) * Ciexyz.D65.X),
                              (fy > Epsilon ? Ciexyz.D65.Y * (fy * fy * fy) : (fy - 16d / 116) * 3 * (Epsilon * Epsilon) * Ciexyz.D65.Y),
                              (fz > Epsilon ? Ciexyz.D65.Z * (fz * fz * fz) : (fz - 16d / 116) * 3 * (Epsilon * Epsilon) * Ciexyz.D65.Z));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            return this == (CieLab)obj;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // The three component hashes are XORed, so equal values under == give equal hashes.
            return L.GetHashCode() ^ A.GetHashCode() ^ B.GetHashCode();
        }
    }
}
