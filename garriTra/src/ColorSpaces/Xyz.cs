/*
 * Holds a colour as X, Y and Z, filled from RGB and converted back through XyzConverter. Equality,
 * hashing, printing and copying are written out as a record would make them, with equality bound
 * to the exact Xyz type and covering base state and all three coordinates.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ColorSpaces.Converters;

namespace ColorSpaces
{
    public record Xyz : ColorSpace, IXyz
    {
        protected override Type EqualityContract => typeof(Xyz);

        public Xyz()
        {
        }

        public Xyz(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        /// <summary>
        /// Takes X, Y and Z from the RGB colour through XyzConverter.
        /// </summary>
        public override void Initialize(IRgb rgb)
        {
            // This changes the current instance in place rather than returning a new one.
            var xyz = XyzConverter.ToXyz(rgb);

            X = xyz.X;
            Y = xyz.Y;
            Z = xyz.Z;
        }

        public override IRgb ToRgb()
        {
            return XyzConverter.ToRgb(this);
        }

        /// <summary>
        /// Prints braces and the three values only, without the type name or any base members.
        /// </summary>
        public override string ToString()
        {
            return $"{{ {nameof(X)} = {X}, {nameof(Y)} = {Y}, {nameof(Z)} = {Z} }}";
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            // A comma is added only when the base printed something, so the list never starts with
            // one.
            if (base.PrintMembers(builder))
            {
                builder.Append(", ");
            }

            builder.Append(nameof(X)).Append(" = ");
            builder.Append(X);
            builder.Append(", ");
            builder.Append(nameof(Y)).Append(" = ");
            builder.Append(Y);
            builder.Append(", ");
            builder.Append(nameof(Z)).Append(" = ");
            builder.Append(Z);
            return true;
        }

        public override int GetHashCode()
        {
            return (((base.GetHashCode() * -1521134295 + EqualityComparer<double>.Default.GetHashCode(X)) * -1521134295 + EqualityComparer<double>.Default.GetHashCode(Y)) * -1521134295 + EqualityComparer<double>.Default.GetHashCode(Z));
        }

        public virtual bool Equals(Xyz other)
        {
            // Reference equality short-cuts; otherwise double.Equals is used, so two NaN
            // coordinates compare equal.
            return (object)this == other || (base.Equals(other) && EqualityComparer<double>.Default.Equals(X, other.X) && EqualityComparer<double>.Default.Equals(Y, other.Y) && EqualityComparer<double>.Default.Equals(Z, other.Z));
        }

        /// <summary>
        /// Used by with expressions: copies the base part first, then the three coordinates.
        /// </summary>
        protected Xyz(Xyz original) : base(original)
        {
            X = original.X;
            Y = original.Y;
            Z = original.Z;
        }
    }
}
