/*
 * Implements bitwise, shift and comparison operations for an integer value node whose width
 * follows RasterCanvas's size query. A result of 8 selects 64-bit arithmetic on Magnitude().Data.
 * Any other result selects 32-bit arithmetic on SenaryPart().Key, and the int result is widened to
 * long. The binary methods first pass the operand through WaveformPlayer when the Slot14 check
 * holds, then read it as an IntegerValue or a NativeIntValue depending on whether the Slot15 or
 * Slot16 check holds. The ...From methods take an IntegerValue as the left operand and this value
 * as the right.
 */
namespace App.Numerics
{
	internal partial class ValueNodes
	{
		private partial class NativeIntValue : ValueBase
		{
			/// <summary>
			/// Computes the bitwise AND of this value and a; for example 12 &amp; 10 gives 8.
			/// </summary>
			public override ValueNode Maximum(ValueNode a)
			{
				// When the Slot14 check holds, a is replaced by its WaveformPlayer result, so the
				// type checks below see the replaced node.
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot14))
				{
					a = WaveformPlayer.Invoke(a, WaveformPlayer.Primary);
				}
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot15))
				{
					// A size of 8 uses the 64-bit data; any other size falls through to the 32-bit
					// path below.
					if (RasterCanvas.Invoke(RasterCanvas.SizeSlot) == 8)
					{
						return new NativeIntValue(Magnitude().Data.AsInt64 & ((IntegerValue)(object)a).Magnitude().Data.AsInt64);
					}
					// The 32-bit AND yields an int that the cast sign-extends, so 0xFFFFFFF0 & -1
					// becomes the long -16 rather than 4294967280.
					return new NativeIntValue((long)(SenaryPart().Key.AsInt32 & ((IntegerValue)(object)a).Key.AsInt32));
				}
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot16))
				{
					if (RasterCanvas.Invoke(RasterCanvas.SizeSlot) == 8)
					{
						return new NativeIntValue(Magnitude().Data.AsInt64 & ((NativeIntValue)(object)a).Magnitude().Data.AsInt64);
					}
					return new NativeIntValue((long)(SenaryPart().Key.AsInt32 & ((NativeIntValue)(object)a).SenaryPart().Key.AsInt32));
				}
				// Reached when a passes neither the Slot15 nor the Slot16 check.
				throw new InvalidOperandException();
			}

			/// <summary>
			/// Computes the bitwise OR with a, using the same operand and size dispatch as Maximum;
			/// for example 12 | 3 gives 15.
			/// </summary>
			public override ValueNode Clamp(ValueNode a)
			{
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot14))
				{
					a = WaveformPlayer.Invoke(a, WaveformPlayer.Primary);
				}
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot15))
				{
					if (RasterCanvas.Invoke(RasterCanvas.SizeSlot) == 8)
					{
						return new NativeIntValue(Magnitude().Data.AsInt64 | ((IntegerValue)(object)a).Magnitude().Data.AsInt64);
					}
					return new NativeIntValue((long)(SenaryPart().Key.AsInt32 | ((IntegerValue)(object)a).Key.AsInt32));
				}
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot16))
				{
					if (RasterCanvas.Invoke(RasterCanvas.SizeSlot) == 8)
					{
						return new NativeIntValue(Magnitude().Data.AsInt64 | ((NativeIntValue)(object)a).Magnitude().Data.AsInt64);
					}
					return new NativeIntValue((long)(SenaryPart().Key.AsInt32 | ((NativeIntValue)(object)a).SenaryPart().Key.AsInt32));
				}
				throw new InvalidOperandException();
			}

			/// <summary>
			/// Returns the bitwise complement of this value; it takes no operand, so only the size
			/// query picks the width.
			/// </summary>
			public override ValueNode Reciprocal()
			{
				if (RasterCanvas.Invoke(RasterCanvas.SizeSlot) == 8)
				{
					return new NativeIntValue(~Magnitude().Data.AsInt64);
				}
				// On the 32-bit path ~0 gives the int -1, which stays -1 as a long instead of
				// becoming 4294967295.
				return new NativeIntValue((long)~SenaryPart().Key.AsInt32);
			}

			/// <summary>
			/// Computes the bitwise XOR with a, dispatched like Maximum; for example 12 ^ 10 gives
			/// 6.
			/// </summary>
			public override ValueNode Scale(ValueNode a)
			{
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot14))
				{
					a = WaveformPlayer.Invoke(a, WaveformPlayer.Primary);
				}
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot15))
				{
					if (RasterCanvas.Invoke(RasterCanvas.SizeSlot) == 8)
					{
						return new NativeIntValue(Magnitude().Data.AsInt64 ^ ((IntegerValue)(object)a).Magnitude().Data.AsInt64);
					}
					return new NativeIntValue((long)(SenaryPart().Key.AsInt32 ^ ((IntegerValue)(object)a).Key.AsInt32));
				}
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot16))
				{
					if (RasterCanvas.Invoke(RasterCanvas.SizeSlot) == 8)
					{
						return new NativeIntValue(Magnitude().Data.AsInt64 ^ ((NativeIntValue)(object)a).Magnitude().Data.AsInt64);
					}
					return new NativeIntValue((long)(SenaryPart().Key.AsInt32 ^ ((NativeIntValue)(object)a).SenaryPart().Key.AsInt32));
				}
				throw new InvalidOperandException();
			}

			/// <summary>
			/// Shifts this value left by a's count. C# masks the count to its low 6 bits for long
			/// and its low 5 bits for int, so a count of 33 shifts a long by 33 but an int by 1.
			/// </summary>
			public override ValueNode Convert(ValueNode a)
			{
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot14))
				{
					a = WaveformPlayer.Invoke(a, WaveformPlayer.Primary);
				}
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot15))
				{
					if (RasterCanvas.Invoke(RasterCanvas.SizeSlot) == 8)
					{
						// With an IntegerValue operand the count comes from a.Key.AsInt32 even on
						// the 64-bit path, whereas a NativeIntValue operand supplies it through
						// Magnitude().Data.AsInt32.
						return new NativeIntValue(Magnitude().Data.AsInt64 << ((IntegerValue)(object)a).Key.AsInt32);
					}
					return new NativeIntValue((long)(SenaryPart().Key.AsInt32 << ((IntegerValue)(object)a).Key.AsInt32));
				}
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot16))
				{
					if (RasterCanvas.Invoke(RasterCanvas.SizeSlot) == 8)
					{
						return new NativeIntValue(Magnitude().Data.AsInt64 << ((NativeIntValue)(object)a).Magnitude().Data.AsInt32);
					}
					return new NativeIntValue((long)(SenaryPart().Key.AsInt32 << ((NativeIntValue)(object)a).SenaryPart().Key.AsInt32));
				}
				throw new InvalidOperandException();
			}

			/// <summary>
			/// Performs an arithmetic right shift by a's count, which copies the sign bit; for
			/// example -16 &gt;&gt; 2 gives -4. Counts are masked as in Convert.
			/// </summary>
			public override ValueNode Normalize(ValueNode a)
			{
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot14))
				{
					a = WaveformPlayer.Invoke(a, WaveformPlayer.Primary);
				}
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot15))
				{
					if (RasterCanvas.Invoke(RasterCanvas.SizeSlot) == 8)
					{
						return new NativeIntValue(Magnitude().Data.AsInt64 >> ((IntegerValue)(object)a).Key.AsInt32);
					}
					return new NativeIntValue((long)(SenaryPart().Key.AsInt32 >> ((IntegerValue)(object)a).Key.AsInt32));
				}
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot16))
				{
					if (RasterCanvas.Invoke(RasterCanvas.SizeSlot) == 8)
					{
						return new NativeIntValue(Magnitude().Data.AsInt64 >> ((NativeIntValue)(object)a).Magnitude().Data.AsInt32);
					}
					return new NativeIntValue((long)(SenaryPart().Key.AsInt32 >> ((NativeIntValue)(object)a).SenaryPart().Key.AsInt32));
				}
				throw new InvalidOperandException();
			}

			/// <summary>
			/// Performs a logical right shift: reading the unsigned view fills the vacated high
			/// bits with zeros instead of copies of the sign bit.
			/// </summary>
			public override ValueNode Rebase(ValueNode a)
			{
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot14))
				{
					a = WaveformPlayer.Invoke(a, WaveformPlayer.Primary);
				}
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot15))
				{
					if (RasterCanvas.Invoke(RasterCanvas.SizeSlot) == 8)
					{
						return new NativeIntValue(Magnitude().Data.AsUInt64 >> ((IntegerValue)(object)a).Key.AsInt32);
					}
					// The uint result is zero-extended into the long, so 0xFFFFFFFF >> 4 gives
					// 268435455, not -1.
					return new NativeIntValue((long)(SenaryPart().Key.AsUInt32 >> ((IntegerValue)(object)a).Key.AsInt32));
				}
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot16))
				{
					if (RasterCanvas.Invoke(RasterCanvas.SizeSlot) == 8)
					{
						return new NativeIntValue(Magnitude().Data.AsUInt64 >> ((NativeIntValue)(object)a).Magnitude().Data.AsInt32);
					}
					return new NativeIntValue((long)(SenaryPart().Key.AsUInt32 >> ((NativeIntValue)(object)a).SenaryPart().Key.AsInt32));
				}
				throw new InvalidOperandException();
			}

			/// <summary>
			/// Uses a as the value being shifted and this value as the count, at 32 bits regardless
			/// of the size query. The shifted uint is zero-extended, while ShiftRightFrom and
			/// ShiftLeftFrom sign-extend their int result.
			/// </summary>
			public ValueNode UnsignedShiftRightFrom(IntegerValue a)
			{
				return new NativeIntValue((long)(a.Key.AsUInt32 >> SenaryPart().Key.AsInt32));
			}

			/// <summary>
			/// The count is read from Magnitude().Data here, while UnsignedShiftRightFrom reads it
			/// from SenaryPart().Key.
			/// </summary>
			public ValueNode ShiftRightFrom(IntegerValue a)
			{
				return new NativeIntValue((long)(a.Key.AsInt32 >> Magnitude().Data.AsInt32));
			}

			public ValueNode ShiftLeftFrom(IntegerValue a)
			{
				return new NativeIntValue((long)(a.Key.AsInt32 << Magnitude().Data.AsInt32));
			}

			/// <summary>
			/// The text comes from WidgetFactory applied to Inner, not from the numeric fields used
			/// by the operations above.
			/// </summary>
			public override string ToString()
			{
				return WidgetFactory.Invoke(Inner, WidgetFactory.TextSlot);
			}

			/// <summary>
			/// Returns the node itself without further resolution.
			/// </summary>
			internal override ValueNode Unwrap()
			{
				return this;
			}

			internal override bool IsOpen()
			{
				return true;
			}

			/// <summary>
			/// Tests equality and returns a bool rather than a node. If the Slot17 check holds it
			/// answers false at once. If the Slot14 check holds, the comparison is handed to
			/// DispatchTokens with this value and Slot1.
			/// </summary>
			internal override bool IsCompatibleWith(ValueNode a)
			{
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot17))
				{
					return false;
				}
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot14))
				{
					return DispatchTokens.Invoke((CompareOperand)(object)a, this, DispatchTokens.Slot1);
				}
				// b is used only for the type checks; the values compared are still read from a,
				// cast to the type that b was found to have.
				ValueNode b = WaveformPlayer.Invoke(a, WaveformPlayer.Primary);
				if (ConstantTokens.Invoke(b, ConstantTokens.Slot18))
				{
					if (ConstantTokens.Invoke(b, ConstantTokens.Slot15))
					{
						if (RasterCanvas.Invoke(RasterCanvas.SizeSlot) == 8)
						{
							return Magnitude().Data.AsInt64 == ((IntegerValue)(object)a).Magnitude().Data.AsInt64;
						}
						return SenaryPart().Key.AsInt32 == ((IntegerValue)(object)a).Key.AsInt32;
					}
					if (ConstantTokens.Invoke(b, ConstantTokens.Slot16))
					{
						// The size result is discarded, so for a NativeIntValue operand both
						// widths compare the full 64-bit Magnitude data.
						_ = RasterCanvas.Invoke(RasterCanvas.SizeSlot);
						return Magnitude().Data.AsInt64 == ((NativeIntValue)(object)a).Magnitude().Data.AsInt64;
					}
					// b passes the Slot18 check but neither type check, so the answer is false
					// instead of an exception.
					return false;
				}
				return false;
			}

			/// <summary>
			/// Mirrors the equality path above and hands the Slot14 case to DispatchTokens with
			/// Slot2. The Slot17 case and unmatched operands also return false here, so this method
			/// is not simply the inverse of IsCompatibleWith.
			/// </summary>
			internal override bool IsIncompatibleWith(ValueNode a)
			{
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot17))
				{
					return false;
				}
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot14))
				{
					return DispatchTokens.Invoke((CompareOperand)(object)a, this, DispatchTokens.Slot2);
				}
				ValueNode b = WaveformPlayer.Invoke(a, WaveformPlayer.Primary);
				if (ConstantTokens.Invoke(b, ConstantTokens.Slot18))
				{
					if (ConstantTokens.Invoke(b, ConstantTokens.Slot15))
					{
						if (RasterCanvas.Invoke(RasterCanvas.SizeSlot) == 8)
						{
							// For equality, the unsigned views give the same answer as the signed
							// ones, because both compare the same bits.
							return !(Magnitude().Data.AsUInt64 == ((IntegerValue)(object)a).Magnitude().Data.AsUInt64);
						}
						return !(SenaryPart().Key.AsUInt32 == ((IntegerValue)(object)a).Key.AsUInt32);
					}
					if (ConstantTokens.Invoke(b, ConstantTokens.Slot16))
					{
						_ = RasterCanvas.Invoke(RasterCanvas.SizeSlot);
						return Magnitude().Data.AsUInt64 != ((NativeIntValue)(object)a).Magnitude().Data.AsUInt64;
					}
					return false;
				}
				return false;
			}

			/// <summary>
			/// Returns whether this value is greater than or equal to a under signed comparison;
			/// for example -1 against 1 gives false.
			/// </summary>
			public override bool IsEqualTo(ValueNode a)
			{
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot14))
				{
					a = WaveformPlayer.Invoke(a, WaveformPlayer.Primary);
				}
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot15))
				{
					if (RasterCanvas.Invoke(RasterCanvas.SizeSlot) == 8)
					{
						return Magnitude().Data.AsInt64 >= ((IntegerValue)(object)a).Magnitude().Data.AsInt64;
					}
					return SenaryPart().Key.AsInt32 >= ((IntegerValue)(object)a).Key.AsInt32;
				}
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot16))
				{
					if (RasterCanvas.Invoke(RasterCanvas.SizeSlot) == 8)
					{
						return Magnitude().Data.AsInt64 >= ((NativeIntValue)(object)a).Magnitude().Data.AsInt64;
					}
					return SenaryPart().Key.AsInt32 >= ((NativeIntValue)(object)a).SenaryPart().Key.AsInt32;
				}
				throw new InvalidOperandException();
			}

			/// <summary>
			/// Applies the same test under unsigned comparison, so -1 against 1 gives true because
			/// 0xFFFFFFFF exceeds 1 on the 32-bit path.
			/// </summary>
			public override bool IsNotEqualTo(ValueNode a)
			{
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot14))
				{
					a = WaveformPlayer.Invoke(a, WaveformPlayer.Primary);
				}
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot15))
				{
					if (RasterCanvas.Invoke(RasterCanvas.SizeSlot) == 8)
					{
						return Magnitude().Data.AsUInt64 >= ((IntegerValue)(object)a).Magnitude().Data.AsUInt64;
					}
					return SenaryPart().Key.AsUInt32 >= ((IntegerValue)(object)a).Key.AsUInt32;
				}
				if (ConstantTokens.Invoke(a, ConstantTokens.Slot16))
				{
					if (RasterCanvas.Invoke(RasterCanvas.SizeSlot) == 8)
					{
						return Magnitude().Data.AsUInt64 >= ((NativeIntValue)(object)a).Magnitude().Data.AsUInt64;
					}
					return SenaryPart().Key.AsUInt32 >= ((NativeIntValue)(object)a).SenaryPart().Key.AsUInt32;
				}
				// Unlike the two equality methods, an unmatched operand here throws instead of
				// answering false.
				throw new InvalidOperandException();
			}
		}
	}
}
