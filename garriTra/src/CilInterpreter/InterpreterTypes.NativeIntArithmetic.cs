/*
 * Implements NativeIntValue's integer operations, each returning a new NativeIntValue: signed and
 * unsigned remainder in both operand orders, bitwise and, or, xor and complement, and left,
 * arithmetic-right and logical-right shifts. Each method that takes a StackValue first passes an
 * operand matching ChannelSelector's ReferenceCheck through SelfHolder95 with Slot1. It then
 * accepts only an IntegerValue or a NativeIntValue and throws InvalidInstructionException
 * otherwise. Results are computed in 64 bits when SharedSlot116 with Secondary returns 8, and
 * otherwise in 32 bits through AsInt32, then widened to long or ulong.
 */
using System;
using System.ComponentModel;

namespace CilInterpreter
{
	internal partial class InterpreterTypes
	{
		private partial class NativeIntValue : InterpreterTypes.TypeDescriptor
		{
			/// <summary>
			/// Computes the signed remainder this % a, not a quotient. C# % takes the sign of the
			/// dividend, so -7 % 3 gives -1, and a zero divisor makes the runtime throw
			/// DivideByZeroException.
			/// </summary>
			public override StackValue IntegerDivide(InterpreterTypes.StackValue a)
			{
				// An operand matching ReferenceCheck is replaced by what SelfHolder95 returns for
				// Slot1, so the type tests below see the replacement rather than the original.
				if (ChannelSelector.Invoke(a, ChannelSelector.ReferenceCheck))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IntegerCheck))
				{
					// Only a result of exactly 8 selects the 64-bit path. Any other value falls
					// through to 32-bit arithmetic, whose int result is sign-extended to long, so
					// a 32-bit -1 stays -1.
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						return new InterpreterTypes.NativeIntValue(this.AsInt64().Payload.AsLong % ((InterpreterTypes.IntegerValue)(object)a).AsInt64().Payload.AsLong);
					}
					return new InterpreterTypes.NativeIntValue((long)(this.AsInt32().Range.AsInt % ((InterpreterTypes.IntegerValue)(object)a).Range.AsInt));
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.NativeIntCheck))
				{
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						return new InterpreterTypes.NativeIntValue(this.AsInt64().Payload.AsLong % ((InterpreterTypes.NativeIntValue)(object)a).AsInt64().Payload.AsLong);
					}
					return new InterpreterTypes.NativeIntValue((long)(this.AsInt32().Range.AsInt % ((InterpreterTypes.NativeIntValue)(object)a).AsInt32().Range.AsInt));
				}
				// Reached when the operand, after the replacement step, passes neither
				// IntegerCheck nor NativeIntCheck.
				throw new InterpreterTypes.InvalidInstructionException();
			}

			/// <summary>
			/// Swaps the operands of IntegerDivide: a is the dividend and this is the divisor. With
			/// a = 7 and this = -3 the result is 1, because the sign follows a.
			/// </summary>
			public StackValue RemainderFrom(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.ReferenceCheck))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IntegerCheck))
				{
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						return new InterpreterTypes.NativeIntValue(((InterpreterTypes.IntegerValue)(object)a).AsInt64().Payload.AsLong % this.AsInt64().Payload.AsLong);
					}
					return new InterpreterTypes.NativeIntValue((long)(((InterpreterTypes.IntegerValue)(object)a).Range.AsInt % this.AsInt32().Range.AsInt));
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.NativeIntCheck))
				{
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						return new InterpreterTypes.NativeIntValue(((InterpreterTypes.NativeIntValue)(object)a).AsInt64().Payload.AsLong % this.AsInt64().Payload.AsLong);
					}
					return new InterpreterTypes.NativeIntValue((long)(((InterpreterTypes.NativeIntValue)(object)a).AsInt32().Range.AsInt % this.AsInt32().Range.AsInt));
				}
				throw new InterpreterTypes.InvalidInstructionException();
			}

			/// <summary>
			/// Unsigned remainder this % a. Both sides are reinterpreted as unsigned, so in the
			/// 32-bit path this = -7 becomes 4294967289, and 4294967289 % 3 gives 0, where the
			/// signed form gives -1.
			/// </summary>
			public override StackValue Concatenate(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.ReferenceCheck))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IntegerCheck))
				{
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						return new InterpreterTypes.NativeIntValue(this.AsInt64().Payload.AsULong % ((InterpreterTypes.IntegerValue)(object)a).AsInt64().Payload.AsULong);
					}
					// The uint remainder is zero-extended by the cast to long, so a result from
					// this path is never negative.
					return new InterpreterTypes.NativeIntValue((long)(this.AsInt32().Range.AsUInt % ((InterpreterTypes.IntegerValue)(object)a).Range.AsUInt));
				}
				else
				{
					// This is written as an else with an inverted test, but the accepted operands
					// and the exception are the same as in IntegerDivide.
					if (!ChannelSelector.Invoke(a, ChannelSelector.NativeIntCheck))
					{
						throw new InterpreterTypes.InvalidInstructionException();
					}
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						return new InterpreterTypes.NativeIntValue(this.AsInt64().Payload.AsULong % ((InterpreterTypes.NativeIntValue)(object)a).AsInt64().Payload.AsULong);
					}
					// This gives the same zero-extended number as the IntegerValue branch; only
					// the static type handed to the constructor differs.
					return new InterpreterTypes.NativeIntValue((ulong)(this.AsInt32().Range.AsUInt % ((InterpreterTypes.NativeIntValue)(object)a).AsInt32().Range.AsUInt));
				}
			}

			/// <summary>
			/// Unsigned counterpart of RemainderFrom: computes a % this with both operands
			/// reinterpreted as unsigned, for the case where this is the divisor.
			/// </summary>
			public StackValue RemainderUnsignedFrom(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.ReferenceCheck))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IntegerCheck))
				{
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						return new InterpreterTypes.NativeIntValue(((InterpreterTypes.IntegerValue)(object)a).AsInt64().Payload.AsULong % this.AsInt64().Payload.AsULong);
					}
					return new InterpreterTypes.NativeIntValue((long)(((InterpreterTypes.IntegerValue)(object)a).Range.AsUInt % this.AsInt32().Range.AsUInt));
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.NativeIntCheck))
				{
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						return new InterpreterTypes.NativeIntValue(((InterpreterTypes.NativeIntValue)(object)a).AsInt64().Payload.AsULong % this.AsInt64().Payload.AsULong);
					}
					return new InterpreterTypes.NativeIntValue((ulong)(((InterpreterTypes.NativeIntValue)(object)a).AsInt32().Range.AsUInt % this.AsInt32().Range.AsUInt));
				}
				throw new InterpreterTypes.InvalidInstructionException();
			}

			/// <summary>
			/// Bitwise AND of this and a. In the 32-bit path only the low 32 bits of each operand
			/// take part and the result is sign-extended, so 0xF0 &amp; 0x3C gives 0x30.
			/// </summary>
			public override StackValue Coalesce(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.ReferenceCheck))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IntegerCheck))
				{
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						return new InterpreterTypes.NativeIntValue(this.AsInt64().Payload.AsLong & ((InterpreterTypes.IntegerValue)(object)a).AsInt64().Payload.AsLong);
					}
					return new InterpreterTypes.NativeIntValue((long)(this.AsInt32().Range.AsInt & ((InterpreterTypes.IntegerValue)(object)a).Range.AsInt));
				}
				else
				{
					if (!ChannelSelector.Invoke(a, ChannelSelector.NativeIntCheck))
					{
						throw new InterpreterTypes.InvalidInstructionException();
					}
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						return new InterpreterTypes.NativeIntValue(this.AsInt64().Payload.AsLong & ((InterpreterTypes.NativeIntValue)(object)a).AsInt64().Payload.AsLong);
					}
					return new InterpreterTypes.NativeIntValue((long)(this.AsInt32().Range.AsInt & ((InterpreterTypes.NativeIntValue)(object)a).AsInt32().Range.AsInt));
				}
			}

			/// <summary>
			/// Bitwise OR of this and a, with the same operand checks and width choice as Coalesce.
			/// For example, 0x0F | 0x30 gives 0x3F.
			/// </summary>
			public override StackValue Compare(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.ReferenceCheck))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IntegerCheck))
				{
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						return new InterpreterTypes.NativeIntValue(this.AsInt64().Payload.AsLong | ((InterpreterTypes.IntegerValue)(object)a).AsInt64().Payload.AsLong);
					}
					return new InterpreterTypes.NativeIntValue((long)(this.AsInt32().Range.AsInt | ((InterpreterTypes.IntegerValue)(object)a).Range.AsInt));
				}
				else
				{
					if (!ChannelSelector.Invoke(a, ChannelSelector.NativeIntCheck))
					{
						throw new InterpreterTypes.InvalidInstructionException();
					}
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						return new InterpreterTypes.NativeIntValue(this.AsInt64().Payload.AsLong | ((InterpreterTypes.NativeIntValue)(object)a).AsInt64().Payload.AsLong);
					}
					return new InterpreterTypes.NativeIntValue((long)(this.AsInt32().Range.AsInt | ((InterpreterTypes.NativeIntValue)(object)a).AsInt32().Range.AsInt));
				}
			}

			/// <summary>
			/// Bitwise complement, not arithmetic negation: ~5 gives -6 and ~0 gives -1. Being
			/// unary, it skips the operand checks but still picks its width from SharedSlot116.
			/// </summary>
			public override StackValue Negate()
			{
				if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
				{
					return new InterpreterTypes.NativeIntValue(~this.AsInt64().Payload.AsLong);
				}
				return new InterpreterTypes.NativeIntValue((long)(~this.AsInt32().Range.AsInt));
			}

			/// <summary>
			/// Bitwise exclusive OR. With 6 and 3 the result is 5, and any value xored with itself
			/// gives 0.
			/// </summary>
			public override StackValue Remainder(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.ReferenceCheck))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IntegerCheck))
				{
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						return new InterpreterTypes.NativeIntValue(this.AsInt64().Payload.AsLong ^ ((InterpreterTypes.IntegerValue)(object)a).AsInt64().Payload.AsLong);
					}
					return new InterpreterTypes.NativeIntValue((long)(this.AsInt32().Range.AsInt ^ ((InterpreterTypes.IntegerValue)(object)a).Range.AsInt));
				}
				else
				{
					if (!ChannelSelector.Invoke(a, ChannelSelector.NativeIntCheck))
					{
						throw new InterpreterTypes.InvalidInstructionException();
					}
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						return new InterpreterTypes.NativeIntValue(this.AsInt64().Payload.AsLong ^ ((InterpreterTypes.NativeIntValue)(object)a).AsInt64().Payload.AsLong);
					}
					return new InterpreterTypes.NativeIntValue((long)(this.AsInt32().Range.AsInt ^ ((InterpreterTypes.NativeIntValue)(object)a).AsInt32().Range.AsInt));
				}
			}

			/// <summary>
			/// Shifts this left by a count taken from a. C# masks the count to its low 6 bits for
			/// long and its low 5 bits for int, so 1 &lt;&lt; 33 gives 2 in the 32-bit path but
			/// 8589934592 in the 64-bit path.
			/// </summary>
			public override StackValue Maximum(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.ReferenceCheck))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IntegerCheck))
				{
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						// For an IntegerValue count, the 64-bit path still reads the count from
						// Range.AsInt; a NativeIntValue count comes from AsInt64().Payload.AsInt.
						return new InterpreterTypes.NativeIntValue(this.AsInt64().Payload.AsLong << ((InterpreterTypes.IntegerValue)(object)a).Range.AsInt);
					}
					return new InterpreterTypes.NativeIntValue((long)(this.AsInt32().Range.AsInt << ((InterpreterTypes.IntegerValue)(object)a).Range.AsInt));
				}
				else
				{
					if (!ChannelSelector.Invoke(a, ChannelSelector.NativeIntCheck))
					{
						throw new InterpreterTypes.InvalidInstructionException();
					}
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						return new InterpreterTypes.NativeIntValue(this.AsInt64().Payload.AsLong << ((InterpreterTypes.NativeIntValue)(object)a).AsInt64().Payload.AsInt);
					}
					return new InterpreterTypes.NativeIntValue((long)(this.AsInt32().Range.AsInt << ((InterpreterTypes.NativeIntValue)(object)a).AsInt32().Range.AsInt));
				}
			}

			/// <summary>
			/// Arithmetic right shift of this by a's count. The sign bit is copied in, so -8
			/// &gt;&gt; 1 gives -4, and the count is masked the same way as in Maximum.
			/// </summary>
			public override StackValue Minimum(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.ReferenceCheck))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IntegerCheck))
				{
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						return new InterpreterTypes.NativeIntValue(this.AsInt64().Payload.AsLong >> ((InterpreterTypes.IntegerValue)(object)a).Range.AsInt);
					}
					return new InterpreterTypes.NativeIntValue((long)(this.AsInt32().Range.AsInt >> ((InterpreterTypes.IntegerValue)(object)a).Range.AsInt));
				}
				else
				{
					if (!ChannelSelector.Invoke(a, ChannelSelector.NativeIntCheck))
					{
						throw new InterpreterTypes.InvalidInstructionException();
					}
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						return new InterpreterTypes.NativeIntValue(this.AsInt64().Payload.AsLong >> ((InterpreterTypes.NativeIntValue)(object)a).AsInt64().Payload.AsInt);
					}
					return new InterpreterTypes.NativeIntValue((long)(this.AsInt32().Range.AsInt >> ((InterpreterTypes.NativeIntValue)(object)a).AsInt32().Range.AsInt));
				}
			}

			/// <summary>
			/// Logical right shift: this is reinterpreted as unsigned before shifting, so zeros
			/// fill in from the top. In the 32-bit path -8 becomes 4294967288, and shifting by 1
			/// gives 2147483644, which the long cast keeps positive.
			/// </summary>
			public override StackValue Coerce(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.ReferenceCheck))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IntegerCheck))
				{
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						// The shifted value stays ulong when passed to the constructor, so a count
						// of 0 on a negative this passes on its full unsigned bit pattern.
						return new InterpreterTypes.NativeIntValue(this.AsInt64().Payload.AsULong >> ((InterpreterTypes.IntegerValue)(object)a).Range.AsInt);
					}
					return new InterpreterTypes.NativeIntValue((long)(this.AsInt32().Range.AsUInt >> ((InterpreterTypes.IntegerValue)(object)a).Range.AsInt));
				}
				else
				{
					if (!ChannelSelector.Invoke(a, ChannelSelector.NativeIntCheck))
					{
						throw new InterpreterTypes.InvalidInstructionException();
					}
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						return new InterpreterTypes.NativeIntValue(this.AsInt64().Payload.AsULong >> ((InterpreterTypes.NativeIntValue)(object)a).AsInt64().Payload.AsInt);
					}
					return new InterpreterTypes.NativeIntValue((long)(this.AsInt32().Range.AsUInt >> ((InterpreterTypes.NativeIntValue)(object)a).AsInt32().Range.AsInt));
				}
			}

			/// <summary>
			/// Reverses the roles used in Coerce: a is the value shifted logically, and this
			/// supplies the count through AsInt32, masked to 5 bits. There is no ReferenceCheck
			/// step and no 64-bit path, so a = -8 and this = 1 give 2147483644.
			/// </summary>
			public StackValue ShiftRightFromOperand(InterpreterTypes.IntegerValue a)
			{
				return new InterpreterTypes.NativeIntValue((long)(a.Range.AsUInt >> this.AsInt32().Range.AsInt));
			}
		}
	}
}
