/*
 * Holds a floating-point value node whose number is stored as a double, with Kind4 recording
 * whether it was created as single or double precision. ConvertToUnit sends a target kind to one
 * of the narrowing methods, which truncate the stored value into IntegerValue, Int64Value or
 * DoubleValue nodes. The checked variants throw OverflowException on out-of-range input, and the
 * unchecked ones do not. The ScaledComparable family chooses a 64-bit or 32-bit conversion from a
 * pointer-size check and wraps the result as a NativeIntValue. Binary operations first pass the
 * operand through KindConverter when a kind test asks for it, then require a DoubleValue operand
 * or throw InvalidOperandException.
 */
using System;
using System.Linq;

namespace App.Numerics
{
    internal partial class ValueNodes
    {
        private partial class DoubleValue : ValueNodes.ValueBase
        {
            /// <summary>
            /// Runs both RuntimeInit calls before any field is set, then marks the node as Real.
            /// Widening the float to double is exact, so 0.1f is stored as 0.100000001490116...,
            /// not as 0.1. Kind4 keeps the requested kind, which Convert and Copy read later to
            /// decide whether to give back float precision.
            /// </summary>
            public DoubleValue(float value, ValueNodes.ValueKind kind)
            {
                RuntimeInit.Invoke(RuntimeInit.Secondary);
                RuntimeInit.Invoke(RuntimeInit.Tertiary);
                this.Kind = ValueNodes.ValueFlags.Real;
                this.Value = (double)value;
                this.Kind4 = kind;
            }

            /// <summary>
            /// Compares against 0.0, so both +0.0 and -0.0 count as zero, while NaN does not.
            /// </summary>
            public override bool IsZero()
            {
                return this.Value == 0.0;
            }

            /// <summary>
            /// The result is the opposite of the Slot11 kind test, the same test PrimaryPart turns
            /// into 1 or 0, so PrimaryPart yields 1 exactly when this method returns false.
            /// </summary>
            public override bool IsPositive()
            {
                return !KindTests.Invoke(this, KindTests.Slot11);
            }

            public override string ToString()
            {
                return EmbossFilter.Invoke(ref this.Value, EmbossFilter.Primary);
            }

            /// <summary>
            /// Maps each supported target kind to its unchecked narrowing method, and maps Single
            /// and Double to the DoubleValue builders. Any other kind raises a plain Exception
            /// whose message is the UnsupportedConversion code name. Example: Int16 with a stored
            /// 12.9 goes to QuaternaryPart and gives 12.
            /// </summary>
            public override ValueNodes.ValueNode ConvertToUnit(ValueNodes.ValueKind A)
            {
                ValueNodes.ValueKind kind = A;
                if (kind == ValueNodes.ValueKind.Single)
                {
                    return this.Ratio();
                }
                if (kind == ValueNodes.ValueKind.Double)
                {
                    return this.Product();
                }
                if (kind == ValueNodes.ValueKind.Boolean)
                {
                    return this.PrimaryPart();
                }
                if (kind == ValueNodes.ValueKind.Int8)
                {
                    return this.SecondaryPart();
                }
                if (kind == ValueNodes.ValueKind.UInt8)
                {
                    return this.TertiaryPart();
                }
                if (kind == ValueNodes.ValueKind.Int16)
                {
                    return this.QuaternaryPart();
                }
                if (kind == ValueNodes.ValueKind.UInt16)
                {
                    return this.QuinaryPart();
                }
                if (kind == ValueNodes.ValueKind.Int32)
                {
                    return this.SenaryPart();
                }
                if (kind == ValueNodes.ValueKind.UInt32)
                {
                    return this.SeptenaryPart();
                }
                if (kind == ValueNodes.ValueKind.Int64)
                {
                    return this.Magnitude();
                }
                if (kind == ValueNodes.ValueKind.UInt64)
                {
                    return this.UnsignedWidePart();
                }
                throw new Exception(ValueNodes.ErrorCode.UnsupportedConversion.ToString());
            }

            /// <summary>
            /// A by-ref type is unwrapped to its element type first, so float&amp; is handled like
            /// float. An explicit float or double request wins over the stored kind. With no type,
            /// or with object, Kind4 decides, so a node built as Single returns a boxed float.
            /// </summary>
            internal override object Convert(Type A)
            {
                if (A != null && A.IsByRef)
                {
                    A = A.GetElementType();
                }
                if (A == typeof(float))
                {
                    return (float)this.Value;
                }
                if (A == typeof(double))
                {
                    return this.Value;
                }
                if ((A == null || A == typeof(object)) && this.Kind4 == ValueNodes.ValueKind.Single)
                {
                    return (float)this.Value;
                }
                // Any other requested type is not converted here, and the caller receives the
                // boxed double.
                return this.Value;
            }

            /// <summary>
            /// Returns 1 when the Slot11 test holds and 0 otherwise, using the single-argument
            /// IntegerValue constructor, so no kind is passed.
            /// </summary>
            public override ValueNodes.IntegerValue PrimaryPart()
            {
                return new ValueNodes.IntegerValue(KindTests.Invoke(this, KindTests.Slot11) ? 1 : 0);
            }

            internal override bool IsNull()
            {
                return KindTests.Invoke(this, KindTests.Slot12);
            }

            /// <summary>
            /// The unchecked narrowing methods truncate toward zero, so 3.9 gives 3 and -3.9 gives
            /// -3. For NaN, or a value outside the target range, C# leaves the result unspecified
            /// rather than throwing. Each result is tagged with the ValueKind of its target width.
            /// </summary>
            public override ValueNodes.IntegerValue SecondaryPart()
            {
                return new ValueNodes.IntegerValue((int)((sbyte)this.Value), ValueNodes.ValueKind.Int8);
            }

            public override ValueNodes.IntegerValue TertiaryPart()
            {
                // The byte is widened to uint so the IntegerValue keeps an unsigned payload, which
                // matches the UInt8 tag.
                return new ValueNodes.IntegerValue((uint)((byte)this.Value), ValueNodes.ValueKind.UInt8);
            }

            public override ValueNodes.IntegerValue QuaternaryPart()
            {
                return new ValueNodes.IntegerValue((int)((short)this.Value), ValueNodes.ValueKind.Int16);
            }

            public override ValueNodes.IntegerValue QuinaryPart()
            {
                return new ValueNodes.IntegerValue((uint)((ushort)this.Value), ValueNodes.ValueKind.UInt16);
            }

            public override ValueNodes.IntegerValue SenaryPart()
            {
                // The cast goes straight from double to int with no intermediate width, so
                // 2147483647.9 gives 2147483647, and anything beyond the int range falls under the
                // unspecified case.
                return new ValueNodes.IntegerValue((int)this.Value, ValueNodes.ValueKind.Int32);
            }

            public override ValueNodes.IntegerValue SeptenaryPart()
            {
                return new ValueNodes.IntegerValue((uint)this.Value, ValueNodes.ValueKind.UInt32);
            }

            public override ValueNodes.Int64Value Magnitude()
            {
                return new ValueNodes.Int64Value((long)this.Value, ValueNodes.ValueKind.Int64);
            }

            public override ValueNodes.Int64Value UnsignedWidePart()
            {
                return new ValueNodes.Int64Value((ulong)this.Value, ValueNodes.ValueKind.UInt64);
            }

            /// <summary>
            /// The methods from here down to Offset add no logic of their own. Each forwards to one
            /// of the unchecked narrowing methods above, so changing those changes these too.
            /// </summary>
            public override ValueNodes.IntegerValue OctonaryPart()
            {
                return this.SecondaryPart();
            }

            public override ValueNodes.IntegerValue NonaryPart()
            {
                return this.QuaternaryPart();
            }

            public override ValueNodes.IntegerValue DenaryPart()
            {
                return this.SenaryPart();
            }

            public override ValueNodes.Int64Value ScaleVector()
            {
                return this.Magnitude();
            }

            public override ValueNodes.IntegerValue UndenaryPart()
            {
                return this.TertiaryPart();
            }

            public override ValueNodes.IntegerValue DuodenaryPart()
            {
                return this.QuinaryPart();
            }

            public override ValueNodes.IntegerValue TredenaryPart()
            {
                return this.SeptenaryPart();
            }

            public override ValueNodes.Int64Value Offset()
            {
                return this.UnsignedWidePart();
            }

            /// <summary>
            /// From here down to Difference, the conversions run in a checked context, so NaN or an
            /// out-of-range value throws OverflowException. For example, 200.5 as sbyte throws,
            /// while 100.5 gives 100. The methods come in pairs that build identical results.
            /// </summary>
            public override ValueNodes.IntegerValue QuaterdenaryPart()
            {
                return new ValueNodes.IntegerValue(checked((int)((sbyte)this.Value)), ValueNodes.ValueKind.Int8);
            }

            public override ValueNodes.IntegerValue QuinquadenaryPart()
            {
                return new ValueNodes.IntegerValue(checked((int)((sbyte)this.Value)), ValueNodes.ValueKind.Int8);
            }

            public override ValueNodes.IntegerValue SexadenaryPart()
            {
                return new ValueNodes.IntegerValue(checked((int)((short)this.Value)), ValueNodes.ValueKind.Int16);
            }

            public override ValueNodes.IntegerValue SeptendenaryPart()
            {
                return new ValueNodes.IntegerValue(checked((int)((short)this.Value)), ValueNodes.ValueKind.Int16);
            }

            public override ValueNodes.IntegerValue OctodenaryPart()
            {
                return new ValueNodes.IntegerValue(checked((int)this.Value), ValueNodes.ValueKind.Int32);
            }

            public override ValueNodes.IntegerValue NovemdenaryPart()
            {
                return new ValueNodes.IntegerValue(checked((int)this.Value), ValueNodes.ValueKind.Int32);
            }

            public override ValueNodes.Int64Value Shift()
            {
                return new ValueNodes.Int64Value(checked((long)this.Value), ValueNodes.ValueKind.Int64);
            }

            public override ValueNodes.Int64Value Inverse()
            {
                return new ValueNodes.Int64Value(checked((long)this.Value), ValueNodes.ValueKind.Int64);
            }

            public override ValueNodes.IntegerValue VigesimalPart()
            {
                // The byte or ushort is widened to int, not uint, but the kind tag still records
                // the unsigned width.
                return new ValueNodes.IntegerValue(checked((int)((byte)this.Value)), ValueNodes.ValueKind.UInt8);
            }

            public override ValueNodes.IntegerValue VigesimoPrimaPart()
            {
                return new ValueNodes.IntegerValue(checked((int)((byte)this.Value)), ValueNodes.ValueKind.UInt8);
            }

            public override ValueNodes.IntegerValue VigesimoSecundaPart()
            {
                return new ValueNodes.IntegerValue(checked((int)((ushort)this.Value)), ValueNodes.ValueKind.UInt16);
            }

            public override ValueNodes.IntegerValue VigesimoTertiaPart()
            {
                return new ValueNodes.IntegerValue(checked((int)((ushort)this.Value)), ValueNodes.ValueKind.UInt16);
            }

            public override ValueNodes.IntegerValue VigesimoQuartaPart()
            {
                // Negative input throws here even when small: -0.5 truncates to 0 and passes, but
                // -1.2 throws OverflowException.
                return new ValueNodes.IntegerValue(checked((uint)this.Value), ValueNodes.ValueKind.UInt32);
            }

            public override ValueNodes.IntegerValue VigesimoQuintaPart()
            {
                return new ValueNodes.IntegerValue(checked((uint)this.Value), ValueNodes.ValueKind.UInt32);
            }

            public override ValueNodes.Int64Value Sum()
            {
                return new ValueNodes.Int64Value(checked((ulong)this.Value), ValueNodes.ValueKind.UInt64);
            }

            public override ValueNodes.Int64Value Difference()
            {
                return new ValueNodes.Int64Value(checked((ulong)this.Value), ValueNodes.ValueKind.UInt64);
            }

            /// <summary>
            /// Rounds the value through float before building the new node, so a stored 0.1 becomes
            /// the float nearest 0.1, and that float is then widened back to double.
            /// </summary>
            public override ValueNodes.DoubleValue Ratio()
            {
                return new ValueNodes.DoubleValue((float)this.Value, ValueNodes.ValueKind.Single);
            }

            public override ValueNodes.DoubleValue Product()
            {
                return new ValueNodes.DoubleValue(this.Value, ValueNodes.ValueKind.Double);
            }

            /// <summary>
            /// Uses the single-argument constructor, so no ValueKind is passed from here.
            /// </summary>
            public override ValueNodes.DoubleValue Quotient()
            {
                return new ValueNodes.DoubleValue(this.Value);
            }

            /// <summary>
            /// When the pointer-size check returns 8, the value goes through the 64-bit conversion.
            /// Otherwise it goes through the 32-bit one and is widened to long, so -5.7 gives -5 on
            /// either path. This method and ScaledComparableAlt use the unchecked conversions,
            /// while the Next, Last, Final and End variants use the checked ones and can throw
            /// OverflowException.
            /// </summary>
            public override ValueNodes.NativeIntValue ScaledComparable()
            {
                if (PlatformChecks.Invoke(PlatformChecks.PointerSize) == 8)
                {
                    return new ValueNodes.NativeIntValue(this.ScaleVector().Data.AsInt64);
                }
                return new ValueNodes.NativeIntValue((long)this.DenaryPart().Key.AsInt32);
            }

            /// <summary>
            /// This is the unsigned counterpart: on the 32-bit path the uint result is widened to
            /// ulong, so 7.2 gives 7.
            /// </summary>
            public override ValueNodes.NativeIntValue ScaledComparableAlt()
            {
                if (PlatformChecks.Invoke(PlatformChecks.PointerSize) == 8)
                {
                    return new ValueNodes.NativeIntValue(this.Offset().Data.AsUInt64);
                }
                return new ValueNodes.NativeIntValue((ulong)this.TredenaryPart().Key.AsUInt32);
            }

            /// <summary>
            /// On the 32-bit path a value beyond the int range throws, even though the returned
            /// long could hold it. For example, 3e9 throws there but converts on the 64-bit path.
            /// </summary>
            public override ValueNodes.NativeIntValue ScaledComparableNext()
            {
                if (PlatformChecks.Invoke(PlatformChecks.PointerSize) == 8)
                {
                    return new ValueNodes.NativeIntValue(this.Shift().Data.AsInt64);
                }
                return new ValueNodes.NativeIntValue((long)this.OctodenaryPart().Key.AsInt32);
            }

            /// <summary>
            /// This pairs with ScaledComparableAlt but is checked, so negative values below -1
            /// throw on both paths instead of giving an unspecified result.
            /// </summary>
            public override ValueNodes.NativeIntValue ScaledComparableLast()
            {
                if (PlatformChecks.Invoke(PlatformChecks.PointerSize) == 8)
                {
                    return new ValueNodes.NativeIntValue(this.Sum().Data.AsUInt64);
                }
                return new ValueNodes.NativeIntValue((ulong)this.VigesimoQuartaPart().Key.AsUInt32);
            }

            public override ValueNodes.NativeIntValue ScaledComparableFinal()
            {
                if (PlatformChecks.Invoke(PlatformChecks.PointerSize) == 8)
                {
                    return new ValueNodes.NativeIntValue(this.Inverse().Data.AsInt64);
                }
                return new ValueNodes.NativeIntValue((long)this.NovemdenaryPart().Key.AsInt32);
            }

            public override ValueNodes.NativeIntValue ScaledComparableEnd()
            {
                if (PlatformChecks.Invoke(PlatformChecks.PointerSize) == 8)
                {
                    return new ValueNodes.NativeIntValue(this.Difference().Data.AsUInt64);
                }
                return new ValueNodes.NativeIntValue((ulong)this.VigesimoQuintaPart().Key.AsUInt32);
            }

            /// <summary>
            /// Kind4 decides the precision of the new node. A Single node is rounded back through
            /// float before construction, while a Double node keeps full double precision.
            /// </summary>
            public override ValueNodes.ValueNode Copy()
            {
                if (this.Kind4 == ValueNodes.ValueKind.Single)
                {
                    return new ValueNodes.DoubleValue((float)(-this.Value));
                }
                return new ValueNodes.DoubleValue(-this.Value);
            }

            /// <summary>
            /// Every binary operation follows the same order. When the Slot14 kind test holds on
            /// the operand, the operand is first replaced by KindConverter's result. Then
            /// TypeChecks must accept it before the cast to DoubleValue, otherwise
            /// InvalidOperandException is thrown. The result is a new node, and this node's Value
            /// is left unchanged.
            /// </summary>
            public override ValueNodes.ValueNode Add(ValueNodes.ValueNode A)
            {
                if (KindTests.Invoke(A, KindTests.Slot14))
                {
                    A = KindConverter.Invoke(A, KindConverter.Primary);
                }
                if (TypeChecks.Invoke(A, TypeChecks.Primary))
                {
                    return new ValueNodes.DoubleValue(this.Value + ((ValueNodes.DoubleValue)A).Value);
                }
                // An operand of any other node type is rejected here rather than coerced.
                throw new ValueNodes.InvalidOperandException();
            }

            /// <summary>
            /// Uses the same operand conversion and type check as Add, and builds a new node with
            /// the single-argument constructor.
            /// </summary>
            public override ValueNodes.ValueNode Subtract(ValueNodes.ValueNode A)
            {
                if (KindTests.Invoke(A, KindTests.Slot14))
                {
                    A = KindConverter.Invoke(A, KindConverter.Primary);
                }
                if (TypeChecks.Invoke(A, TypeChecks.Primary))
                {
                    return new ValueNodes.DoubleValue(this.Value + ((ValueNodes.DoubleValue)A).Value);
                }
                throw new ValueNodes.InvalidOperandException();
            }

            public override ValueNodes.ValueNode Multiply(ValueNodes.ValueNode A)
            {
                if (KindTests.Invoke(A, KindTests.Slot14))
                {
                    A = KindConverter.Invoke(A, KindConverter.Primary);
                }
                if (TypeChecks.Invoke(A, TypeChecks.Primary))
                {
                    return new ValueNodes.DoubleValue(this.Value + ((ValueNodes.DoubleValue)A).Value);
                }
                throw new ValueNodes.InvalidOperandException();
            }

            /// <summary>
            /// Uses the same conversion and check sequence. Double arithmetic does not throw on a
            /// zero operand, so no divide-by-zero exception can come from this line.
            /// </summary>
            public override ValueNodes.ValueNode Divide(ValueNodes.ValueNode A)
            {
                if (KindTests.Invoke(A, KindTests.Slot14))
                {
                    A = KindConverter.Invoke(A, KindConverter.Primary);
                }
                if (TypeChecks.Invoke(A, TypeChecks.Primary))
                {
                    return new ValueNodes.DoubleValue(this.Value - ((ValueNodes.DoubleValue)A).Value);
                }
                throw new ValueNodes.InvalidOperandException();
            }

            public override ValueNodes.ValueNode Power(ValueNodes.ValueNode A)
            {
                if (KindTests.Invoke(A, KindTests.Slot14))
                {
                    A = KindConverter.Invoke(A, KindConverter.Primary);
                }
                if (TypeChecks.Invoke(A, TypeChecks.Primary))
                {
                    return new ValueNodes.DoubleValue(this.Value - ((ValueNodes.DoubleValue)A).Value);
                }
                throw new ValueNodes.InvalidOperandException();
            }

            public override ValueNodes.ValueNode Modulo(ValueNodes.ValueNode A)
            {
                if (KindTests.Invoke(A, KindTests.Slot14))
                {
                    A = KindConverter.Invoke(A, KindConverter.Primary);
                }
                if (TypeChecks.Invoke(A, TypeChecks.Primary))
                {
                    return new ValueNodes.DoubleValue(this.Value - ((ValueNodes.DoubleValue)A).Value);
                }
                throw new ValueNodes.InvalidOperandException();
            }

            /// <summary>
            /// The operand goes through the same conversion and type check as Add. In C#, checked
            /// has no effect on double arithmetic, so a product too large for double yields
            /// infinity rather than an exception.
            /// </summary>
            public override ValueNodes.ValueNode Negate(ValueNodes.ValueNode A)
            {
                if (KindTests.Invoke(A, KindTests.Slot14))
                {
                    A = KindConverter.Invoke(A, KindConverter.Primary);
                }
                if (TypeChecks.Invoke(A, TypeChecks.Primary) && TypeChecks.Invoke(A, TypeChecks.Primary))
                {
                    return new ValueNodes.DoubleValue(checked(this.Value * ((ValueNodes.DoubleValue)A).Value));
                }
                throw new ValueNodes.InvalidOperandException();
            }

            /// <summary>
            /// Follows the same sequence as Negate, with a single type check before the cast, and
            /// returns a new node built from double arithmetic that cannot overflow into an
            /// exception.
            /// </summary>
            public override ValueNodes.ValueNode Absolute(ValueNodes.ValueNode A)
            {
                if (KindTests.Invoke(A, KindTests.Slot14))
                {
                    A = KindConverter.Invoke(A, KindConverter.Primary);
                }
                if (TypeChecks.Invoke(A, TypeChecks.Primary))
                {
                    return new ValueNodes.DoubleValue(checked(this.Value * ((ValueNodes.DoubleValue)A).Value));
                }
                throw new ValueNodes.InvalidOperandException();
            }
        }
    }
}
