/*
 * Implements the 64-bit integer value's bitwise, shift and comparison operators, its text form and
 * its equality checks, plus a copy routine for the native-int value. Each binary method first
 * checks its operand with ChannelSelector. An operand classed IsReference is replaced with what
 * SelfHolder95 returns for Slot1. After that only an IsLong operand is accepted, the three shift
 * methods also take IsInt32, and anything else throws InvalidInstructionException. Results are new
 * LongValue instances built from Payload, read either as AsLong (signed) or AsULong (unsigned), so
 * no method here assigns this instance's Payload.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using CilInterpreter;

namespace CilInterpreter
{
	internal partial class InterpreterTypes
	{
		private partial class LongValue : TypeDescriptor
		{
			/// <summary>
			/// Computes the unsigned remainder of the two payloads: with this = -1 (all bits set,
			/// 18446744073709551615 unsigned) and a = 10 the result is 5, not the signed -1. A zero
			/// divisor raises DivideByZeroException from the % operator before any LongValue is
			/// built.
			/// </summary>
			public override StackValue Concatenate(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsLong))
				{
					return new LongValue(Payload.AsULong % ((LongValue)(object)a).Payload.AsULong);
				}
				throw new InvalidInstructionException();
			}

			/// <summary>
			/// Bitwise AND of the signed payloads; for example 12 &amp; 10 gives 8.
			/// </summary>
			public override StackValue Coalesce(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsLong))
				{
					return new LongValue(Payload.AsLong & ((LongValue)(object)a).Payload.AsLong);
				}
				throw new InvalidInstructionException();
			}

			/// <summary>
			/// Bitwise OR of the payloads; 12 | 10 gives 14.
			/// </summary>
			public override StackValue Compare(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsLong))
				{
					return new LongValue(Payload.AsLong | ((LongValue)(object)a).Payload.AsLong);
				}
				throw new InvalidInstructionException();
			}

			/// <summary>
			/// Takes no operand, so there is no type check: returns the bitwise complement, turning
			/// 0 into -1 and 5 into -6.
			/// </summary>
			public override StackValue Negate()
			{
				return new LongValue(~Payload.AsLong);
			}

			/// <summary>
			/// Bitwise exclusive OR of the payloads; 12 ^ 10 gives 6.
			/// </summary>
			public override StackValue Remainder(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsLong))
				{
					return new LongValue(Payload.AsLong ^ ((LongValue)(object)a).Payload.AsLong);
				}
				throw new InvalidInstructionException();
			}

			/// <summary>
			/// Left shift whose count comes from the operand's AsInt when it is a long, or from its
			/// AsInt32 Range when it is a 32-bit integer. C# uses only the low six bits of a shift
			/// count for a 64-bit value, so a count of 65 shifts by 1, and bits moved past bit 63
			/// are lost.
			/// </summary>
			public override StackValue Maximum(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsLong))
				{
					return new LongValue(Payload.AsLong << (int)((LongValue)(object)a).Payload.AsInt);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsInt32))
				{
					return new LongValue(Payload.AsLong << (int)((TypeDescriptor)(object)a).AsInt32().Range.AsInt);
				}
				throw new InvalidInstructionException();
			}

			/// <summary>
			/// Arithmetic right shift on the signed payload, which keeps the sign bit: -8 shifted
			/// by 1 gives -4. Count sources and masking match the left shift above.
			/// </summary>
			public override StackValue Minimum(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsLong))
				{
					return new LongValue(Payload.AsLong >> (int)((LongValue)(object)a).Payload.AsInt);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsInt32))
				{
					return new LongValue(Payload.AsLong >> (int)((TypeDescriptor)(object)a).AsInt32().Range.AsInt);
				}
				throw new InvalidInstructionException();
			}

			/// <summary>
			/// Logical right shift on the unsigned view, filling with zeros: -8
			/// (0xFFFFFFFFFFFFFFF8) shifted by 1 gives 0x7FFFFFFFFFFFFFFC, a large positive value,
			/// unlike the arithmetic shift above.
			/// </summary>
			public override StackValue Coerce(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsLong))
				{
					return new LongValue(Payload.AsULong >> (int)((LongValue)(object)a).Payload.AsInt);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsInt32))
				{
					return new LongValue(Payload.AsULong >> (int)((TypeDescriptor)(object)a).AsInt32().Range.AsInt);
				}
				throw new InvalidInstructionException();
			}

			/// <summary>
			/// Kind4 picks the view: an Int64 kind passes the signed payload to SingletonHolder48,
			/// and any other kind passes the unsigned view to Holder025.
			/// </summary>
			public override string ToString()
			{
				if (Kind4 == ValueKind2.Int64)
				{
					return SingletonHolder48.Invoke(ref Payload.AsLong, SingletonHolder48.Instance128);
				}
				return Holder025.Invoke(ref Payload.AsULong, Holder025.Holder025Slot01);
			}

			/// <summary>
			/// Returns the same instance instead of a copy, so a caller holding the clone shares
			/// its Payload with the original.
			/// </summary>
			internal override StackValue Clone()
			{
				return this;
			}

			internal override bool IsBoxed()
			{
				return true;
			}

			/// <summary>
			/// Objects and references are handed to SharedInstanceHolder11 with Instance01 together
			/// with this value; any other operand goes through SelfHolder95 first. A non-long
			/// operand yields false rather than throwing, unlike the operators above, and two longs
			/// compare by signed payload.
			/// </summary>
			internal override bool ValueEquals(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsObject))
				{
					return SharedInstanceHolder11.Invoke((ObjectValue)(object)a, this, SharedInstanceHolder11.Instance01);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReference))
				{
					return SharedInstanceHolder11.Invoke((IndirectReference)(object)a, this, SharedInstanceHolder11.Instance01);
				}
				StackValue b = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				if (!ChannelSelector.Invoke(b, ChannelSelector.IsLong))
				{
					return false;
				}
				return Payload.AsLong == ((LongValue)(object)b).Payload.AsLong;
			}

			/// <summary>
			/// Returns a as a TypeDescriptor, or, when that cast fails and a is classed as a
			/// reference, the SelfHolder95 result cast the same way; the result is null when
			/// neither cast succeeds.
			/// </summary>
			private static TypeDescriptor AsNumeric(StackValue a)
			{
				TypeDescriptor b = a as TypeDescriptor;
				if (b == null && ChannelSelector.Invoke(a, ChannelSelector.IsReference))
				{
					b = SelfHolder95.Invoke(a, SelfHolder95.Slot1) as TypeDescriptor;
				}
				return b;
			}

			/// <summary>
			/// Objects give false at once, references go to SharedInstanceHolder11 with Instance02,
			/// and non-long operands give false. For two longs it returns true when the bit
			/// patterns differ, so 5 against 5 gives false and 5 against 6 gives true.
			/// </summary>
			internal override bool IsSameAs(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsObject))
				{
					return false;
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReference))
				{
					return SharedInstanceHolder11.Invoke((IndirectReference)(object)a, this, SharedInstanceHolder11.Instance02);
				}
				StackValue b = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				if (!ChannelSelector.Invoke(b, ChannelSelector.IsLong))
				{
					return false;
				}
				return !(Payload.AsULong == ((LongValue)(object)b).Payload.AsULong);
			}

			/// <summary>
			/// Returns whether this payload is greater than or equal to the operand under signed
			/// ordering.
			/// </summary>
			public override bool IsEqualTo(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsLong))
				{
					return Payload.AsLong >= ((LongValue)(object)a).Payload.AsLong;
				}
				throw new InvalidInstructionException();
			}

			/// <summary>
			/// Same test as the method above but on the unsigned view: -1 against 1 gives true
			/// here, since -1 reads as the largest unsigned value, while the signed version gives
			/// false.
			/// </summary>
			public override bool IsNotEqualTo(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsLong))
				{
					return Payload.AsULong >= ((LongValue)(object)a).Payload.AsULong;
				}
				throw new InvalidInstructionException();
			}

			/// <summary>
			/// Signed strict greater-than: 3 against -2 gives true.
			/// </summary>
			public override bool IsLessThan(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsLong))
				{
					return Payload.AsLong > ((LongValue)(object)a).Payload.AsLong;
				}
				throw new InvalidInstructionException();
			}

			/// <summary>
			/// Unsigned strict greater-than: 3 against -2 gives false, because -2 reads as
			/// 18446744073709551614.
			/// </summary>
			public override bool IsGreaterThan(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsLong))
				{
					return Payload.AsULong > ((LongValue)(object)a).Payload.AsULong;
				}
				throw new InvalidInstructionException();
			}

			/// <summary>
			/// Signed less-than-or-equal test between the payloads.
			/// </summary>
			public override bool IsLessOrEqual(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsLong))
				{
					return Payload.AsLong <= ((LongValue)(object)a).Payload.AsLong;
				}
				throw new InvalidInstructionException();
			}

			/// <summary>
			/// Unsigned less-than-or-equal; 0 against -1 gives true.
			/// </summary>
			public override bool IsGreaterOrEqual(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsLong))
				{
					return Payload.AsULong <= ((LongValue)(object)a).Payload.AsULong;
				}
				throw new InvalidInstructionException();
			}

			/// <summary>
			/// Signed strict less-than; -1 against 0 gives true.
			/// </summary>
			public override bool IsIdentical(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsLong))
				{
					return Payload.AsLong < ((LongValue)(object)a).Payload.AsLong;
				}
				throw new InvalidInstructionException();
			}

			/// <summary>
			/// Unsigned strict less-than; -1 against 0 gives false.
			/// </summary>
			public override bool IsDifferent(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsLong))
				{
					return Payload.AsULong < ((LongValue)(object)a).Payload.AsULong;
				}
				throw new InvalidInstructionException();
			}

			/// <summary>
			/// Runs once, before the first LongValue is created or a static member is used, and
			/// makes the Canvas2 call with Crimson.
			/// </summary>
			static LongValue()
			{
				Canvas2.Invoke(Canvas2.Crimson);
			}
		}

		private partial class NativeIntValue : TypeDescriptor
		{
			/// <summary>
			/// CopyFrom2 assigns this field and InnerKind from the same source, so the two stay
			/// paired.
			/// </summary>
			public TypeDescriptor Inner;

			public ValueKind2 InnerKind;

			/// <summary>
			/// When a is a native int, its Inner and InnerKind are copied directly, with Inner
			/// shared by reference rather than cloned. Any other value goes to ProfileStore with
			/// Alpha, along with this instance.
			/// </summary>
			internal void CopyFrom2(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsNativeInt))
				{
					Inner = ((NativeIntValue)(object)a).Inner;
					InnerKind = ((NativeIntValue)(object)a).InnerKind;
					return;
				}
				ProfileStore.Invoke(this, a, ProfileStore.Alpha);
			}
		}
	}
}
