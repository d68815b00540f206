/*
 * Implements the floating-point stack value's conversions, arithmetic and comparisons for the
 * interpreter, working on a double Value tagged by Kind2. The integer conversions use checked
 * casts, so a value that is out of range or NaN raises OverflowException instead of wrapping. The
 * native-size conversions choose a 64-bit or 32-bit helper by testing whether SharedSlot116 with
 * Secondary returns 8. Binary operations that take an operand first pass an indirect-reference
 * operand through SelfHolder95 with Slot1, then require a FloatValue and otherwise throw
 * InvalidInstructionException. Seven operations are not supported and always throw.
 */
using System;

namespace CilInterpreter
{
	internal partial class InterpreterTypes
	{
		private partial class FloatValue : TypeDescriptor
		{
			/// <summary>
			/// Truncates toward zero and range-checks against ushort: 65535.9 gives 65535, while
			/// 65536.0 or NaN throws OverflowException. The result is widened to int but tagged
			/// UInt16.
			/// </summary>
			public override IntegerValue AsSingleValue()
			{
				return new IntegerValue((int)checked((ushort)this.Value), ValueKind2.UInt16);
			}

			/// <summary>
			/// Same checked ushort conversion as AsSingleValue, also tagged UInt16.
			/// </summary>
			public override IntegerValue AsDoubleValue()
			{
				return new IntegerValue((int)checked((ushort)this.Value), ValueKind2.UInt16);
			}

			/// <summary>
			/// Checked uint conversion: 4294967295.0 fits, but -1.0 truncates to -1, which is below
			/// zero, so it throws OverflowException.
			/// </summary>
			public override IntegerValue AsNumericValue()
			{
				return new IntegerValue(checked((uint)this.Value), ValueKind2.UInt32);
			}

			public override IntegerValue AsCharValue()
			{
				return new IntegerValue(checked((uint)this.Value), ValueKind2.UInt32);
			}

			/// <summary>
			/// Checked ulong conversion tagged UInt64; values of 2^64 or more, negative values
			/// below -1.0, and NaN throw.
			/// </summary>
			public override LongValue AsStringValue()
			{
				return new LongValue(checked((ulong)this.Value), ValueKind2.UInt64);
			}

			public override LongValue AsDecimalValue()
			{
				return new LongValue(checked((ulong)this.Value), ValueKind2.UInt64);
			}

			/// <summary>
			/// Rounds to float precision before storing, so the Single-tagged result can differ
			/// from Value; for example, 0.1 becomes the nearest float, about 0.100000001.
			/// </summary>
			public override FloatValue AsSingleBox()
			{
				return new FloatValue((float)this.Value, ValueKind2.Single);
			}

			/// <summary>
			/// Keeps the full double and tags it Double.
			/// </summary>
			public override FloatValue AsDoubleBox()
			{
				return new FloatValue(this.Value, ValueKind2.Double);
			}

			/// <summary>
			/// Uses the single-argument constructor, so the kind is whatever that constructor
			/// assigns.
			/// </summary>
			public override FloatValue AsNumericBox()
			{
				return new FloatValue(this.Value);
			}

			public override NativeIntValue AsTextValue()
			{
				// The 64-bit conversion runs only when this call yields 8; any other result uses
				// the 32-bit path, whose int is sign-extended to long.
				if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
				{
					long payload = this.WidenInt64().Payload.AsLong;
					return new NativeIntValue(payload);
				}
				int num = this.WidenInt32().Range.AsInt;
				return new NativeIntValue((long)num);
			}

			public override NativeIntValue AsDateValue()
			{
				// Unsigned counterpart of AsTextValue: on the 32-bit path the uint is
				// zero-extended, so 4294967295 stays positive.
				if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
				{
					ulong payload = this.WidenUInt64().Payload.AsULong;
					return new NativeIntValue(payload);
				}
				uint num = this.WidenUInt32().Range.AsUInt;
				return new NativeIntValue((ulong)num);
			}

			public override NativeIntValue AsBinaryValue()
			{
				// The 64-bit path uses NarrowToInt64 and the 32-bit path uses
				// CheckedNarrowToInt32, so the two paths go through different helpers.
				if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
				{
					long payload = this.NarrowToInt64().Payload.AsLong;
					return new NativeIntValue(payload);
				}
				int num = this.CheckedNarrowToInt32().Range.AsInt;
				return new NativeIntValue((long)num);
			}

			public override NativeIntValue AsGuidValue()
			{
				// Both paths reuse this class's checked conversions, AsStringValue (ulong) or
				// AsNumericValue (uint), so a negative Value such as -3.0 throws on either path.
				if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
				{
					ulong payload = this.AsStringValue().Payload.AsULong;
					return new NativeIntValue(payload);
				}
				uint num = this.AsNumericValue().Range.AsUInt;
				return new NativeIntValue((ulong)num);
			}

			public override NativeIntValue AsObjectValue()
			{
				// The 64-bit path uses CheckedNarrowToInt64 and the 32-bit path uses
				// NarrowToInt32.
				if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
				{
					long payload = this.CheckedNarrowToInt64().Payload.AsLong;
					return new NativeIntValue(payload);
				}
				int num = this.NarrowToInt32().Range.AsInt;
				return new NativeIntValue((long)num);
			}

			public override NativeIntValue AsTimeValue()
			{
				// Both paths go through AsDecimalValue or AsCharValue, which use the same checked
				// unsigned casts as AsGuidValue.
				if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
				{
					ulong payload = this.AsDecimalValue().Payload.AsULong;
					return new NativeIntValue(payload);
				}
				uint num = this.AsCharValue().Range.AsUInt;
				return new NativeIntValue((ulong)num);
			}

			public override StackValue Duplicate()
			{
				// Returns the negation of Value. A Single-kind value is narrowed to float and
				// negated in float precision, so 2.5 gives -2.5 and the result keeps float
				// rounding.
				if (this.Kind2 == ValueKind2.Single)
				{
					return new FloatValue((float)(-(float)this.Value));
				}
				return new FloatValue((double)(-this.Value));
			}

			public override StackValue Add(StackValue a)
			{
				// Unwrapping comes before the float test, so an operand reached through an
				// indirect reference is accepted if the unwrapped value is a FloatValue.
				if (ChannelSelector.Invoke(a, ChannelSelector.IsIndirectReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsFloatValue))
				{
					double num = this.Value;
					StackValue other = a;
					// Adds the operand's Value to this one's: 5.0 and 2.0 give 7.0.
					return new FloatValue(num + ((FloatValue)other).Value);
				}
				throw new InvalidInstructionException();
			}

			public override StackValue Subtract(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsIndirectReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsFloatValue))
				{
					double num = this.Value;
					StackValue other = a;
					// Computes the sum, the same as Add: 5.0 and 2.0 give 7.0.
					return new FloatValue(num + ((FloatValue)other).Value);
				}
				throw new InvalidInstructionException();
			}

			public override StackValue Multiply(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsIndirectReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsFloatValue))
				{
					double num = this.Value;
					StackValue other = a;
					// Also computes the sum of the two Values.
					return new FloatValue(num + ((FloatValue)other).Value);
				}
				throw new InvalidInstructionException();
			}

			public override StackValue Divide(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsIndirectReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsFloatValue))
				{
					double num = this.Value;
					StackValue other = a;
					// Computes this.Value minus the operand: 5.0 and 2.0 give 3.0.
					return new FloatValue(num - ((FloatValue)other).Value);
				}
				throw new InvalidInstructionException();
			}

			public override StackValue Modulo(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsIndirectReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsFloatValue))
				{
					double num = this.Value;
					StackValue other = a;
					// Same difference as Divide.
					return new FloatValue(num - ((FloatValue)other).Value);
				}
				throw new InvalidInstructionException();
			}

			public override StackValue ShiftLeft(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsIndirectReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsFloatValue))
				{
					double num = this.Value;
					StackValue other = a;
					// Same difference: 1.0 and 4.0 give -3.0.
					return new FloatValue(num - ((FloatValue)other).Value);
				}
				throw new InvalidInstructionException();
			}

			public override StackValue ShiftRight(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsIndirectReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsFloatValue) && ChannelSelector.Invoke(a, ChannelSelector.IsFloatValue))
				{
					double num = this.Value;
					StackValue other = a;
					// Computes the product: 1.5 and 4.0 give 6.0.
					return new FloatValue(num * ((FloatValue)other).Value);
				}
				throw new InvalidInstructionException();
			}

			public override StackValue BitwiseAnd(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsIndirectReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsFloatValue))
				{
					double num = this.Value;
					StackValue other = a;
					// Same product as ShiftRight.
					return new FloatValue(num * ((FloatValue)other).Value);
				}
				throw new InvalidInstructionException();
			}

			public override StackValue BitwiseOr(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsIndirectReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsFloatValue))
				{
					double num = this.Value;
					StackValue other = a;
					// Same product as ShiftRight.
					return new FloatValue(num * ((FloatValue)other).Value);
				}
				throw new InvalidInstructionException();
			}

			public override StackValue BitwiseXor(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsIndirectReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsFloatValue))
				{
					double num = this.Value;
					StackValue other = a;
					// Computes the quotient under IEEE rules: a 0.0 divisor yields Infinity, or
					// NaN for 0.0/0.0, and no exception is raised.
					return new FloatValue(num / ((FloatValue)other).Value);
				}
				throw new InvalidInstructionException();
			}

			public override StackValue Power(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsIndirectReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsFloatValue))
				{
					double num = this.Value;
					StackValue other = a;
					// Same quotient as BitwiseXor.
					return new FloatValue(num / ((FloatValue)other).Value);
				}
				throw new InvalidInstructionException();
			}

			public override StackValue IntegerDivide(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsIndirectReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsFloatValue))
				{
					double num = this.Value;
					StackValue other = a;
					// Computes the C# remainder, whose sign follows the dividend: 7.5 and 2.0 give
					// 1.5, -7.5 gives -1.5, and a 0.0 divisor yields NaN.
					return new FloatValue(num % ((FloatValue)other).Value);
				}
				throw new InvalidInstructionException();
			}

			public override StackValue Concatenate(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsIndirectReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsFloatValue))
				{
					double num = this.Value;
					StackValue other = a;
					// Same remainder as IntegerDivide.
					return new FloatValue(num % ((FloatValue)other).Value);
				}
				throw new InvalidInstructionException();
			}

			public override StackValue Coalesce(StackValue a)
			{
				// This method and the six after it throw without looking at the operand.
				throw new InvalidInstructionException();
			}

			public override StackValue Compare(StackValue a)
			{
				throw new InvalidInstructionException();
			}

			public override StackValue Negate()
			{
				throw new InvalidInstructionException();
			}

			public override StackValue Remainder(StackValue a)
			{
				throw new InvalidInstructionException();
			}

			public override StackValue Maximum(StackValue a)
			{
				throw new InvalidInstructionException();
			}

			public override StackValue Minimum(StackValue a)
			{
				throw new InvalidInstructionException();
			}

			public override StackValue Coerce(StackValue a)
			{
				throw new InvalidInstructionException();
			}

			internal override StackValue Clone()
			{
				// Returns this same instance rather than a copy, so the caller and the original
				// share one object.
				return this;
			}

			internal override bool IsEqualValue(StackValue a)
			{
				// A null operand is never equal to a float.
				if (ChannelSelector.Invoke(a, ChannelSelector.IsNullValue))
				{
					return false;
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsIndirectReference))
				{
					// An indirect reference is not unwrapped here; SharedInstanceHolder11 decides
					// the result using Instance01, with this value as the second argument.
					return SharedInstanceHolder11.Invoke((IndirectReference)a, this, SharedInstanceHolder11.Instance01);
				}
				// Any other operand goes through SelfHolder95 before the type test, and a
				// non-float gives false instead of the exception that the arithmetic methods
				// throw.
				StackValue other = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				if (ChannelSelector.Invoke(other, ChannelSelector.IsFloatValue))
				{
					// Under IEEE comparison, NaN is unequal to itself, so two NaN values give
					// false.
					return this.Value == ((FloatValue)other).Value;
				}
				return false;
			}

			internal override bool IsSameAs(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsNullValue))
				{
					return false;
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsIndirectReference))
				{
					// Same delegation as IsEqualValue, but using Instance02.
					return SharedInstanceHolder11.Invoke((IndirectReference)a, this, SharedInstanceHolder11.Instance02);
				}
				StackValue other = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				if (ChannelSelector.Invoke(other, ChannelSelector.IsFloatValue))
				{
					// Returns true when the values differ: 1.5 and 1.5 give false, 1.5 and 2.0
					// give true, and NaN and NaN give true.
					return this.Value != ((FloatValue)other).Value;
				}
				return false;
			}

			public override bool IsEqualTo(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsIndirectReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsFloatValue))
				{
					double num = this.Value;
					StackValue other = a;
					// Returns whether this value is greater than or equal to the operand: 2.0 and
					// 1.0 give true, 1.0 and 2.0 give false, and any NaN gives false. A non-float
					// operand throws.
					return num >= ((FloatValue)other).Value;
				}
				throw new InvalidInstructionException();
			}

			public override bool IsNotEqualTo(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsIndirectReference))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsFloatValue))
				{
					double num = this.Value;
					StackValue other = a;
					// Uses the same greater-or-equal test as IsEqualTo, so both methods return
					// identical results for the same inputs.
					return num >= ((FloatValue)other).Value;
				}
				throw new InvalidInstructionException();
			}
		}
	}
}
