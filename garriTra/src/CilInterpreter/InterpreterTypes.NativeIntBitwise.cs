/*
 * Implements binary integer arithmetic for NativeIntValue operands: subtraction, multiplication
 * and division in signed and unsigned forms. In most methods the receiver is the left operand; in
 * the Reversed methods it is the right operand. Each method follows the same path. First it may
 * replace the operand through SelfHolder95 when ChannelSelector flags it. It then accepts only an
 * IntegerValue or a NativeIntValue, and uses 64-bit views when
 * SharedSlot116.Invoke(SharedSlot116.Secondary) returns 8, otherwise 32-bit views. Every
 * successful call returns a newly constructed NativeIntValue.
 */
using System;

namespace CilInterpreter
{
	internal partial class InterpreterTypes
	{
		private partial class NativeIntValue : InterpreterTypes.TypeDescriptor
		{
			/// <summary>
			/// Computes a minus this, so the operand is the left side and the receiver the right
			/// side. The subtraction is signed and checked, so a difference outside the long or int
			/// range throws OverflowException instead of wrapping.
			/// </summary>
			public InterpreterTypes.StackValue SubtractReversed2(InterpreterTypes.StackValue a)
			{
				// When ChannelSelector flags the operand, it is swapped for the value SelfHolder95
				// returns. This step has to come before the type tests, because those tests only
				// see the swapped value.
				if (ChannelSelector.Invoke(a, ChannelSelector.IsWrappedValue))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (a is InterpreterTypes.IntegerValue)
				{
					// A result of 8 selects the 64-bit views (AsInt64().Payload). Any other result
					// falls through to the 32-bit views (Range) below.
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						return new InterpreterTypes.NativeIntValue(checked(((InterpreterTypes.IntegerValue)a).AsInt64().Payload.AsLong - AsInt64().Payload.AsLong));
					}

					// In the 32-bit branch both sides are ints. For example, int.MinValue minus 1
					// overflows here and throws.
					return new InterpreterTypes.NativeIntValue(checked(((InterpreterTypes.IntegerValue)a).Range.AsInt - AsInt32().Range.AsInt));
				}
				else
				{
					if (a is InterpreterTypes.NativeIntValue)
					{
						if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
						{
							return new InterpreterTypes.NativeIntValue(checked(((InterpreterTypes.NativeIntValue)a).AsInt64().Payload.AsLong - AsInt64().Payload.AsLong));
						}

						return new InterpreterTypes.NativeIntValue(checked(((InterpreterTypes.NativeIntValue)a).AsInt32().Range.AsInt - AsInt32().Range.AsInt));
					}
					else
					{
						// Reached when the operand, after any swap, is neither an IntegerValue nor
						// a NativeIntValue.
						throw new InterpreterTypes.InvalidInstructionException();
					}
				}
			}

			/// <summary>
			/// Computes this minus a as unsigned checked subtraction. A result below zero throws
			/// OverflowException, so 3 minus 5 throws rather than wrapping to a large value.
			/// </summary>
			public override InterpreterTypes.StackValue ShiftLeft(InterpreterTypes.StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsWrappedValue))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (a is InterpreterTypes.IntegerValue)
				{
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						// Even in the 64-bit branch, the IntegerValue operand is read through
						// Range.AsUInt. It is then widened to ulong before being subtracted from
						// this value's 64-bit unsigned view.
						return new InterpreterTypes.NativeIntValue(checked(AsInt64().Payload.AsULong - ((InterpreterTypes.IntegerValue)a).Range.AsUInt));
					}

					return new InterpreterTypes.NativeIntValue(checked(AsInt32().Range.AsUInt - ((InterpreterTypes.IntegerValue)a).Range.AsUInt));
				}
				else
				{
					if (a is InterpreterTypes.NativeIntValue)
					{
						if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
						{
							return new InterpreterTypes.NativeIntValue(checked(AsInt64().Payload.AsULong - ((InterpreterTypes.NativeIntValue)a).AsInt64().Payload.AsULong));
						}

						// The uint difference is cast to ulong, which zero-extends it before it
						// reaches the constructor.
						return new InterpreterTypes.NativeIntValue((ulong)checked(AsInt32().Range.AsUInt - ((InterpreterTypes.NativeIntValue)a).AsInt32().Range.AsUInt));
					}
					else
					{
						throw new InterpreterTypes.InvalidInstructionException();
					}
				}
			}

			/// <summary>
			/// Computes a minus this as unsigned checked subtraction. Because of the reversed
			/// order, a must be at least this value, or OverflowException is thrown; for example, 5
			/// minus 3 gives 2, but 3 minus 5 throws.
			/// </summary>
			public InterpreterTypes.StackValue SubtractReversedUnsigned(InterpreterTypes.StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsWrappedValue))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (a is InterpreterTypes.IntegerValue)
				{
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						// As in the forward unsigned subtraction, the IntegerValue operand is read
						// as a 32-bit unsigned value and widened, not read through AsInt64.
						return new InterpreterTypes.NativeIntValue(checked(((InterpreterTypes.IntegerValue)a).Range.AsUInt - AsInt64().Payload.AsULong));
					}

					return new InterpreterTypes.NativeIntValue(checked(((InterpreterTypes.IntegerValue)a).Range.AsUInt - AsInt32().Range.AsUInt));
				}
				else
				{
					if (a is InterpreterTypes.NativeIntValue)
					{
						if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
						{
							return new InterpreterTypes.NativeIntValue(checked(((InterpreterTypes.NativeIntValue)a).AsInt64().Payload.AsULong - AsInt64().Payload.AsULong));
						}

						// The uint result is zero-extended to ulong here, matching the 32-bit
						// NativeIntValue branch of the forward version.
						return new InterpreterTypes.NativeIntValue((ulong)checked(((InterpreterTypes.NativeIntValue)a).AsInt32().Range.AsUInt - AsInt32().Range.AsUInt));
					}
					else
					{
						throw new InterpreterTypes.InvalidInstructionException();
					}
				}
			}

			/// <summary>
			/// Multiplies this by a with signed arithmetic and no checked block. Under the default
			/// unchecked context overflow wraps: 65536 times 65536 in the 32-bit branch gives 0.
			/// </summary>
			public override InterpreterTypes.StackValue ShiftRight(InterpreterTypes.StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsWrappedValue))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (a is InterpreterTypes.IntegerValue)
				{
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						// The IntegerValue operand is read through its signed 64-bit view here.
						// The unsigned methods read it through Range.AsUInt instead.
						return new InterpreterTypes.NativeIntValue(AsInt64().Payload.AsLong * ((InterpreterTypes.IntegerValue)a).AsInt64().Payload.AsLong);
					}

					return new InterpreterTypes.NativeIntValue(AsInt32().Range.AsInt * ((InterpreterTypes.IntegerValue)a).Range.AsInt);
				}
				else
				{
					if (a is InterpreterTypes.NativeIntValue)
					{
						if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
						{
							return new InterpreterTypes.NativeIntValue(AsInt64().Payload.AsLong * ((InterpreterTypes.NativeIntValue)a).AsInt64().Payload.AsLong);
						}

						return new InterpreterTypes.NativeIntValue(AsInt32().Range.AsInt * ((InterpreterTypes.NativeIntValue)a).AsInt32().Range.AsInt);
					}
					else
					{
						throw new InterpreterTypes.InvalidInstructionException();
					}
				}
			}

			/// <summary>
			/// Signed multiplication like the previous method, but checked. So 65536 times 65536 in
			/// the 32-bit branch throws OverflowException instead of wrapping to 0.
			/// </summary>
			public override InterpreterTypes.StackValue BitwiseAnd(InterpreterTypes.StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsWrappedValue))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (a is InterpreterTypes.IntegerValue)
				{
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						return new InterpreterTypes.NativeIntValue(checked(AsInt64().Payload.AsLong * ((InterpreterTypes.IntegerValue)a).AsInt64().Payload.AsLong));
					}

					return new InterpreterTypes.NativeIntValue(checked(AsInt32().Range.AsInt * ((InterpreterTypes.IntegerValue)a).Range.AsInt));
				}
				else
				{
					if (a is InterpreterTypes.NativeIntValue)
					{
						if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
						{
							return new InterpreterTypes.NativeIntValue(checked(AsInt64().Payload.AsLong * ((InterpreterTypes.NativeIntValue)a).AsInt64().Payload.AsLong));
						}

						return new InterpreterTypes.NativeIntValue(checked(AsInt32().Range.AsInt * ((InterpreterTypes.NativeIntValue)a).AsInt32().Range.AsInt));
					}
					else
					{
						throw new InterpreterTypes.InvalidInstructionException();
					}
				}
			}

			/// <summary>
			/// Unsigned checked multiplication of this by a. In the 32-bit branch the uint product
			/// must fit in 32 bits, so 65536 times 65536 throws OverflowException.
			/// </summary>
			public override InterpreterTypes.StackValue BitwiseOr(InterpreterTypes.StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsWrappedValue))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (a is InterpreterTypes.IntegerValue)
				{
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						// A ulong times a uint is computed as ulong. The IntegerValue side is
						// zero-extended from its 32-bit unsigned view.
						return new InterpreterTypes.NativeIntValue(checked(AsInt64().Payload.AsULong * ((InterpreterTypes.IntegerValue)a).Range.AsUInt));
					}

					return new InterpreterTypes.NativeIntValue(checked(AsInt32().Range.AsUInt * ((InterpreterTypes.IntegerValue)a).Range.AsUInt));
				}
				else
				{
					if (a is InterpreterTypes.NativeIntValue)
					{
						if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
						{
							return new InterpreterTypes.NativeIntValue(checked(AsInt64().Payload.AsULong * ((InterpreterTypes.NativeIntValue)a).AsInt64().Payload.AsULong));
						}

						// The checked uint product is zero-extended to ulong only after the 32-bit
						// overflow check has passed.
						return new InterpreterTypes.NativeIntValue((ulong)checked(AsInt32().Range.AsUInt * ((InterpreterTypes.NativeIntValue)a).AsInt32().Range.AsUInt));
					}
					else
					{
						throw new InterpreterTypes.InvalidInstructionException();
					}
				}
			}

			/// <summary>
			/// Signed division this / a, which truncates toward zero; for example, -7 / 2 gives -3.
			/// A zero divisor throws DivideByZeroException.
			/// </summary>
			public override InterpreterTypes.StackValue BitwiseXor(InterpreterTypes.StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsWrappedValue))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (a is InterpreterTypes.IntegerValue)
				{
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						return new InterpreterTypes.NativeIntValue(AsInt64().Payload.AsLong / ((InterpreterTypes.IntegerValue)a).AsInt64().Payload.AsLong);
					}

					return new InterpreterTypes.NativeIntValue(AsInt32().Range.AsInt / ((InterpreterTypes.IntegerValue)a).Range.AsInt);
				}
				else
				{
					if (a is InterpreterTypes.NativeIntValue)
					{
						if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
						{
							return new InterpreterTypes.NativeIntValue(AsInt64().Payload.AsLong / ((InterpreterTypes.NativeIntValue)a).AsInt64().Payload.AsLong);
						}

						return new InterpreterTypes.NativeIntValue(AsInt32().Range.AsInt / ((InterpreterTypes.NativeIntValue)a).AsInt32().Range.AsInt);
					}
					else
					{
						throw new InterpreterTypes.InvalidInstructionException();
					}
				}
			}

			/// <summary>
			/// Signed division with the operand as dividend, computing a / this. Here it is a zero
			/// receiver that throws DivideByZeroException; for example, a = 9 and this = 2 gives 4.
			/// </summary>
			public InterpreterTypes.StackValue DivideReversed(InterpreterTypes.StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsWrappedValue))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (a is InterpreterTypes.IntegerValue)
				{
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						return new InterpreterTypes.NativeIntValue(((InterpreterTypes.IntegerValue)a).AsInt64().Payload.AsLong / AsInt64().Payload.AsLong);
					}

					return new InterpreterTypes.NativeIntValue(((InterpreterTypes.IntegerValue)a).Range.AsInt / AsInt32().Range.AsInt);
				}
				else
				{
					if (a is InterpreterTypes.NativeIntValue)
					{
						if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
						{
							return new InterpreterTypes.NativeIntValue(((InterpreterTypes.NativeIntValue)a).AsInt64().Payload.AsLong / AsInt64().Payload.AsLong);
						}

						return new InterpreterTypes.NativeIntValue(((InterpreterTypes.NativeIntValue)a).AsInt32().Range.AsInt / AsInt32().Range.AsInt);
					}
					else
					{
						throw new InterpreterTypes.InvalidInstructionException();
					}
				}
			}

			/// <summary>
			/// Unsigned division this / a; for example, 7 / 2 gives 3. In the 64-bit branch the
			/// IntegerValue operand is read through AsInt64().Payload.AsULong rather than
			/// Range.AsUInt, unlike the unsigned subtraction and multiplication.
			/// </summary>
			public override InterpreterTypes.StackValue Power(InterpreterTypes.StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsWrappedValue))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (a is InterpreterTypes.IntegerValue)
				{
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						return new InterpreterTypes.NativeIntValue(AsInt64().Payload.AsULong / ((InterpreterTypes.IntegerValue)a).AsInt64().Payload.AsULong);
					}

					return new InterpreterTypes.NativeIntValue(AsInt32().Range.AsUInt / ((InterpreterTypes.IntegerValue)a).Range.AsUInt);
				}
				else
				{
					if (a is InterpreterTypes.NativeIntValue)
					{
						if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
						{
							return new InterpreterTypes.NativeIntValue(AsInt64().Payload.AsULong / ((InterpreterTypes.NativeIntValue)a).AsInt64().Payload.AsULong);
						}

						// The uint quotient is cast to ulong so the 32-bit result is
						// zero-extended.
						return new InterpreterTypes.NativeIntValue((ulong)(AsInt32().Range.AsUInt / ((InterpreterTypes.NativeIntValue)a).AsInt32().Range.AsUInt));
					}
					else
					{
						throw new InterpreterTypes.InvalidInstructionException();
					}
				}
			}

			/// <summary>
			/// Unsigned division a / this. A zero receiver throws DivideByZeroException. No checked
			/// block is used; unsigned division of nonzero values cannot overflow.
			/// </summary>
			public InterpreterTypes.StackValue DivideReversedUnsigned(InterpreterTypes.StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsWrappedValue))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (a is InterpreterTypes.IntegerValue)
				{
					if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
					{
						return new InterpreterTypes.NativeIntValue(((InterpreterTypes.IntegerValue)a).AsInt64().Payload.AsULong / AsInt64().Payload.AsULong);
					}

					return new InterpreterTypes.NativeIntValue(((InterpreterTypes.IntegerValue)a).Range.AsUInt / AsInt32().Range.AsUInt);
				}
				else
				{
					if (a is InterpreterTypes.NativeIntValue)
					{
						if (SharedSlot116.Invoke(SharedSlot116.Secondary) == 8)
						{
							return new InterpreterTypes.NativeIntValue(((InterpreterTypes.NativeIntValue)a).AsInt64().Payload.AsULong / AsInt64().Payload.AsULong);
						}

						// The operand is the dividend and the receiver the divisor, both as uint.
						// The quotient is zero-extended to ulong before construction.
						return new InterpreterTypes.NativeIntValue((ulong)(((InterpreterTypes.NativeIntValue)a).AsInt32().Range.AsUInt / AsInt32().Range.AsUInt));
					}
					else
					{
						throw new InterpreterTypes.InvalidInstructionException();
					}
				}
			}
		}
	}
}
