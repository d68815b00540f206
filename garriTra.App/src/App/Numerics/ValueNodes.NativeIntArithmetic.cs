/*
 * Carries out two-operand integer arithmetic between a NativeIntValue and another ValueNode, and
 * every method follows the same path. An operand matching ConstantTokens.Slot14 is first passed
 * through KindConverter.Convert with WaveformPlayer.Primary. The operand is then tested against
 * Slot15, where it is read as an IntegerValue, and against Slot16, where it is read as a
 * NativeIntValue; anything else raises InvalidOperandException. Inside each match,
 * PlatformChecks.Read for RasterCanvas.PointerSizeKey picks the width: a result of 8 uses the
 * 64-bit views from Magnitude().Data, and any other result uses the 32-bit views from
 * SenaryPart().Key (or Key directly on an IntegerValue). The operation each method performs is set
 * by its body, whatever its name says, and every branch returns a new NativeIntValue.
 */
using System;
using System.Dynamic;
using System.Linq.Expressions;
using System.Reflection.Emit;
using System.Runtime.Versioning;

namespace App.Numerics
{
internal partial class ValueNodes

{
    private partial class NativeIntValue : ValueBase
    {
        /// <summary>
        /// Returns this + a. Only the 32-bit branches say unchecked explicitly; the 64-bit sums
        /// carry no checked keyword, so their overflow behaviour follows the compilation's default
        /// context.
        /// </summary>
        public override ValueNode Add(
            ValueNode a
            )
        {
            // The conversion has to run before the Slot15 and Slot16 tests so that a converted
            // operand is dispatched like any other. If the converted value matches neither kind,
            // the method still ends in InvalidOperandException.
            if (KindTests.Matches(a, ConstantTokens.Slot14))
            {
                a = KindConverter.Convert(a, WaveformPlayer.Primary);
            }
            if (KindTests.Matches(a, ConstantTokens.Slot15)) {
                // Only a result of exactly 8 selects the 64-bit branch; every other value, not
                // just 4, falls to the 32-bit branch.
                if (PlatformChecks.Read(
                    RasterCanvas.PointerSizeKey) == 8) {
                    // Casting through object lets a ValueNode be cast to IntegerValue. This relies
                    // on the Slot15 match, because a runtime object of another type would make the
                    // cast throw InvalidCastException.
                    return new NativeIntValue(
                        Magnitude().Data.AsInt64 + ((IntegerValue)(object)a).Magnitude(
                            ).Data.AsInt64);
                } else {
                    // The sum is formed in 32-bit int and wraps there before widening. For
                    // example, int.MaxValue + 1 gives int.MinValue, so the stored long is
                    // -2147483648 rather than 2147483648.
                    return new NativeIntValue((long)unchecked (
                        SenaryPart().Key.AsInt32 + ((IntegerValue)(object)a).Key.AsInt32));
                }
            }
            if (KindTests.Matches(a, ConstantTokens.Slot16)) {
                if (PlatformChecks.Read(
                    RasterCanvas.PointerSizeKey) == 8) {
                    // The same 64-bit sum, with the other NativeIntValue's Magnitude().Data as the
                    // right operand.
                    return new NativeIntValue(
                        Magnitude().Data.AsInt64 + ((NativeIntValue)(object)a).Magnitude(
                            ).Data.AsInt64);
                } else {
                    // Both sides use SenaryPart(), so two NativeIntValues are combined through
                    // their 32-bit views and wrap as in the IntegerValue case.
                    return new NativeIntValue((long)unchecked (
                        SenaryPart().Key.AsInt32 + ((NativeIntValue)(object)a).SenaryPart().Key.AsInt32));
                }
            }
            // Reached when a matches neither Slot15 nor Slot16 after the optional conversion,
            // including a Slot14 operand whose conversion yields neither kind.
            throw new InvalidOperandException();
        }

        /// <summary>
        /// Returns this + a, in spite of its name, with every sum inside checked. An overflow
        /// therefore throws OverflowException instead of wrapping.
        /// </summary>
        public override ValueNode Subtract(
            ValueNode a
            )
        {
            if (KindTests.Matches(a, ConstantTokens.Slot14))
            {
                a = KindConverter.Convert(a, WaveformPlayer.Primary);
            }
            if (KindTests.Matches(a, ConstantTokens.Slot15)) {
                if (PlatformChecks.Read(
                    RasterCanvas.PointerSizeKey) == 8) {
                    return new NativeIntValue(
                        checked(Magnitude().Data.AsInt64 + ((IntegerValue)(object)a).Magnitude(
                            ).Data.AsInt64));
                } else {
                    // On the 32-bit path, int.MaxValue + 1 throws here where Add would return
                    // int.MinValue. A result that fits is sign-extended to long, so -5 stays -5.
                    return new NativeIntValue((long)(
                        checked(SenaryPart().Key.AsInt32 + ((IntegerValue)(object)a).Key.AsInt32))
                    );
                }
            }
            if (KindTests.Matches(a, ConstantTokens.Slot16)) {
                if (PlatformChecks.Read(
                    RasterCanvas.PointerSizeKey) == 8) {
                    return new NativeIntValue(
                        checked(Magnitude().Data.AsInt64 + ((NativeIntValue)(object)a).Magnitude(
                            ).Data.AsInt64));
                } else {
                    return new NativeIntValue((long)(
                        checked(SenaryPart().Key.AsInt32 + ((NativeIntValue)(object)a).SenaryPart().Key.AsInt32))
                    );
                }
            }
            throw new InvalidOperandException();
        }

        /// <summary>
        /// Returns a checked unsigned sum, this + a. With an IntegerValue operand the 64-bit branch
        /// still reads only a.Key.AsUInt32, so that operand adds at most 4294967295.
        /// </summary>
        public override ValueNode Multiply(
            ValueNode a
            )
        {
            if (KindTests.Matches(a, ConstantTokens.Slot14))
            {
                a = KindConverter.Convert(a, WaveformPlayer.Primary);
            }
            if (KindTests.Matches(a, ConstantTokens.Slot15)) {
                if (PlatformChecks.Read(
                    RasterCanvas.PointerSizeKey) == 8) {
                    // The uint is widened to ulong, and the check fires only if the total passes
                    // ulong.MaxValue.
                    return new NativeIntValue(
                        checked(Magnitude().Data.AsUInt64 + ((IntegerValue)(object)a).Key.AsUInt32));
                } else {
                    // The uint + uint sum is checked in 32 bits. For example, 4000000000 +
                    // 300000000 exceeds 4294967295 and throws, even though a long could hold the
                    // total. A result that fits is zero-extended, so it is never negative.
                    return new NativeIntValue((long)(
                        checked(SenaryPart().Key.AsUInt32 + ((IntegerValue)(object)a).Key.AsUInt32))
                        );
                }
            }
            if (KindTests.Matches(a, ConstantTokens.Slot16)) {
                if (PlatformChecks.Read(
                    RasterCanvas.PointerSizeKey) == 8) {
                    return new NativeIntValue(
                        checked(Magnitude().Data.AsUInt64 + ((NativeIntValue)(object)a).Magnitude(
                            ).Data.AsUInt64));
                } else {
                    // Here the checked uint is widened to ulong rather than long; in both cases
                    // the value is zero-extended.
                    return new NativeIntValue((ulong)(
                        checked(SenaryPart().Key.AsUInt32 + ((NativeIntValue)(object)a).SenaryPart().Key.AsUInt32))
                    );
                }
            }
            throw new InvalidOperandException();
        }

        /// <summary>
        /// Returns this - a with no checked keyword, so overflow follows the default context.
        /// Unlike Multiply, the 64-bit IntegerValue branch reads a's full Magnitude().Data.
        /// </summary>
        public override ValueNode Divide(
            ValueNode a
            )
        {
            if (KindTests.Matches(a, ConstantTokens.Slot14))
            {
                a = KindConverter.Convert(a, WaveformPlayer.Primary);
            }
            if (KindTests.Matches(a, ConstantTokens.Slot15)) {
                if (PlatformChecks.Read(
                    RasterCanvas.PointerSizeKey) == 8) {
                    return new NativeIntValue(
                        Magnitude().Data.AsInt64 - ((IntegerValue)(object)a).Magnitude().Data.AsInt64);
                } else {
                    // The difference is taken in 32-bit int and then sign-extended. For example, 3
                    // - 5 gives -2, stored as long -2.
                    return new NativeIntValue((long)(SenaryPart(
                        ).Key.AsInt32 - ((IntegerValue)(object)a).Key.AsInt32));
                }
            }
            if (KindTests.Matches(a, ConstantTokens.Slot16)) {
                if (PlatformChecks.Read(
                    RasterCanvas.PointerSizeKey) == 8) {
                    return new NativeIntValue(Magnitude().Data.AsInt64 - ((NativeIntValue)(object)a).Magnitude(
                        ).Data.AsInt64);
                } else {
                    return new NativeIntValue((long)(SenaryPart(
                        ).Key.AsInt32 - ((NativeIntValue)(object)a).SenaryPart().Key.AsInt32));
                }
            }
            throw new InvalidOperandException();
        }

        /// <summary>
        /// Reverses the operand order and returns a - this, with no checked keyword. With this = 10
        /// and a = 3 the result is -7.
        /// </summary>
        public ValueNode SubtractReversed(
            ValueNode a
            )
        {
            if (KindTests.Matches(a, ConstantTokens.Slot14))
            {
                a = KindConverter.Convert(a, WaveformPlayer.Primary);
            }
            if (KindTests.Matches(a, ConstantTokens.Slot15)) {
                if (PlatformChecks.Read(
                    RasterCanvas.PointerSizeKey) == 8) {
                    return new NativeIntValue(((IntegerValue)(object)a).Magnitude().Data.AsInt64 - Magnitude().Data.AsInt64);
                } else {
                    // The 32-bit view of a comes from Key on an IntegerValue but from
                    // SenaryPart().Key on a NativeIntValue.
                    return new NativeIntValue((long)(((IntegerValue)(object)a).Key.AsInt32 - SenaryPart(
                        ).Key.AsInt32));
                }
            }
            if (KindTests.Matches(a, ConstantTokens.Slot16)) {
                if (PlatformChecks.Read(
                    RasterCanvas.PointerSizeKey) == 8) {
                    return new NativeIntValue(((NativeIntValue)(object)a).Magnitude().Data.AsInt64 - Magnitude().Data.AsInt64);
                } else {
                    return new NativeIntValue((long)(((NativeIntValue)(object)a).SenaryPart().Key.AsInt32 - SenaryPart()
                        .Key.AsInt32));
                }
            }
            throw new InvalidOperandException();
        }

        /// <summary>
        /// Returns checked this - a. A difference outside the range of the branch's type throws
        /// OverflowException; on the 32-bit path, int.MinValue - 1 is one example.
        /// </summary>
        public override ValueNode Power(
            ValueNode a
            )
        {
            if (KindTests.Matches(a, ConstantTokens.Slot14))
            {
                a = KindConverter.Convert(a, WaveformPlayer.Primary);
            }
            if (KindTests.Matches(a, ConstantTokens.Slot15)) {
                if (PlatformChecks.Read(
                    RasterCanvas.PointerSizeKey) == 8) {
                    return new NativeIntValue(
                        checked(Magnitude().Data.AsInt64 - ((IntegerValue)(object)a).Magnitude().Data.AsInt64));
                } else {
                    return new NativeIntValue((long)(
                        checked(SenaryPart().Key.AsInt32 - ((IntegerValue)(object)a).Key.AsInt32))
                    );
                }
            }
            if (KindTests.Matches(a, ConstantTokens.Slot16)) {
                if (PlatformChecks.Read(
                    RasterCanvas.PointerSizeKey) == 8) {
                    return new NativeIntValue(
                        checked(Magnitude().Data.AsInt64 - ((NativeIntValue)(object)a).Magnitude().Data.AsInt64));
                } else {
                    return new NativeIntValue((long)(
                        checked(SenaryPart().Key.AsInt32 - ((NativeIntValue)(object)a).SenaryPart().Key.AsInt32))
                    );
                }
            }
            throw new InvalidOperandException();
        }

        /// <summary>
        /// Checked form of SubtractReversed: it returns a - this and throws OverflowException when
        /// the difference leaves the range. On the 64-bit path, a = long.MinValue with this = 1
        /// throws.
        /// </summary>
        public ValueNode SubtractReversedChecked(
            ValueNode a
            )
        {
            if (KindTests.Matches(a, ConstantTokens.Slot14))
            {
                a = KindConverter.Convert(a, WaveformPlayer.Primary);
            }
            if (KindTests.Matches(a, ConstantTokens.Slot15)) {
                if (PlatformChecks.Read(
                    RasterCanvas.PointerSizeKey) == 8) {
                    return new NativeIntValue(
                        checked(((IntegerValue)(object)a).Magnitude().Data.AsInt64 - Magnitude().Data.AsInt64));
                } else {
                    return new NativeIntValue((long)(
                        checked(((IntegerValue)(object)a).Key.AsInt32 - SenaryPart().Key.AsInt32))
                    );
                }
            }
            if (KindTests.Matches(a, ConstantTokens.Slot16)) {
                if (PlatformChecks.Read(
                    RasterCanvas.PointerSizeKey) == 8) {
                    return new NativeIntValue(
                        checked(((NativeIntValue)(object)a).Magnitude().Data.AsInt64 - Magnitude().Data.AsInt64));
                } else {
                    return new NativeIntValue((long)(
                        checked(((NativeIntValue)(object)a).SenaryPart().Key.AsInt32 - SenaryPart().Key.AsInt32))
                    );
                }
            }
            throw new InvalidOperandException();
        }

        /// <summary>
        /// Returns checked unsigned this - a. Any result below zero throws, so 3 - 5 raises
        /// OverflowException rather than wrapping to a large value.
        /// </summary>
        public override ValueNode SubtractUnsigned(
            ValueNode a
            )
        {
            if (KindTests.Matches(a, ConstantTokens.Slot14))
            {
                a = KindConverter.Convert(a, WaveformPlayer.Primary);
            }
            if (KindTests.Matches(a, ConstantTokens.Slot15)) {
                if (PlatformChecks.Read(
                    RasterCanvas.PointerSizeKey) == 8) {
                    // As in Multiply, an IntegerValue operand contributes only its 32-bit
                    // Key.AsUInt32, even on the 64-bit branch.
                    return new NativeIntValue(
                        checked(Magnitude().Data.AsUInt64 - ((IntegerValue)(object)a).Key.AsUInt32));
                } else {
                    return new NativeIntValue((long)(
                        checked(SenaryPart().Key.AsUInt32 - ((IntegerValue)(object)a).Key.AsUInt32))
                        );
                }
            }
            if (KindTests.Matches(a, ConstantTokens.Slot16)) {
                if (PlatformChecks.Read(
                    RasterCanvas.PointerSizeKey) == 8) {
                    return new NativeIntValue(
                        checked(Magnitude().Data.AsUInt64 - ((NativeIntValue)(object)a).Magnitude().Data.AsUInt64));
                } else {
                    // The checked uint difference is widened to ulong here, where the IntegerValue
                    // branch widens it to long.
                    return new NativeIntValue((ulong)(
                        checked(SenaryPart().Key.AsUInt32 - ((NativeIntValue)(object)a).SenaryPart().Key.AsUInt32))
                    );
                }
            }
            throw new InvalidOperandException();
        }

        /// <summary>
        /// Returns checked unsigned a - this. With this = 7 and a = 7 the result is 0; with this =
        /// 8 and a = 7 it throws.
        /// </summary>
        public ValueNode SubtractReversedUnsigned(
            ValueNode a
            )
        {
            if (KindTests.Matches(a, ConstantTokens.Slot14))
            {
                a = KindConverter.Convert(a, WaveformPlayer.Primary);
            }
            if (KindTests.Matches(a, ConstantTokens.Slot15)) {
                if (PlatformChecks.Read(
                    RasterCanvas.PointerSizeKey) == 8) {
                    // The uint operand is promoted to ulong, so it is compared against the full
                    // 64-bit value of this. For example, a Key of 5 minus a Magnitude of 6 throws.
                    return new NativeIntValue(
                        checked(((IntegerValue)(object)a).Key.AsUInt32 - Magnitude().Data.AsUInt64));
                } else {
                    return new NativeIntValue((long)(
                        checked(((IntegerValue)(object)a).Key.AsUInt32 - SenaryPart().Key.AsUInt32))
                        );
                }
            }
            if (KindTests.Matches(a, ConstantTokens.Slot16)) {
                if (PlatformChecks.Read(
                    RasterCanvas.PointerSizeKey) == 8) {
                    return new NativeIntValue(
                        checked(((NativeIntValue)(object)a).Magnitude().Data.AsUInt64 - Magnitude().Data.AsUInt64));
                } else {
                    return new NativeIntValue((ulong)(
                        checked(((NativeIntValue)(object)a).SenaryPart().Key.AsUInt32 - SenaryPart().Key.AsUInt32))
                    );
                }
            }
            throw new InvalidOperandException();
        }

        /// <summary>
        /// Takes a second operand and returns the product this * a, in spite of its name, with no
        /// checked keyword.
        /// </summary>
        public override ValueNode Negate(
            ValueNode a
            )
        {
            if (KindTests.Matches(a, ConstantTokens.Slot14))
            {
                a = KindConverter.Convert(a, WaveformPlayer.Primary);
            }
            if (KindTests.Matches(a, ConstantTokens.Slot15)) {
                if (PlatformChecks.Read(
                    RasterCanvas.PointerSizeKey) == 8) {
                    return new NativeIntValue(
                        Magnitude().Data.AsInt64 * ((IntegerValue)(object)a).Magnitude().Data.AsInt64);
                } else {
                    // The product is formed in 32-bit int before widening, so the stored long
                    // never leaves the int range, even for inputs such as 65536 * 65536 whose true
                    // product does not fit in int.
                    return new NativeIntValue((long)(
                        SenaryPart().Key.AsInt32 * ((IntegerValue)(object)a).Key.AsInt32));
                }
            }
            if (KindTests.Matches(a, ConstantTokens.Slot16)) {
                if (PlatformChecks.Read(
                    RasterCanvas.PointerSizeKey) == 8) {
                    return new NativeIntValue(
                        Magnitude().Data.AsInt64 * ((NativeIntValue)(object)a).Magnitude().Data.AsInt64);
                } else {
                    // Two NativeIntValues are multiplied through their SenaryPart() views, with
                    // the same 32-bit limit on the product before it is widened.
                    return new NativeIntValue((long)(
                        SenaryPart().Key.AsInt32 * ((NativeIntValue)(object)a).SenaryPart().Key.AsInt32)
                    );
                }
            }
            throw new InvalidOperandException();
        }

    }
}
}
