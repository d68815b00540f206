/*
 * Integer arithmetic for native-sized integer values: multiplication, division and remainder, in
 * signed and unsigned forms. The Reversed methods make the operand the left side. Every method
 * first converts a Slot14-kind operand through KindConverter with WaveformPlayer.Primary. It then
 * branches on whether the operand is of kind Slot15, read as an IntegerValue, or Slot16, read as a
 * NativeIntValue, and throws InvalidOperandException for any other kind. In each branch, the size
 * reported for RasterCanvas.NativeIntType picks the width: 8 selects 64-bit operands from
 * Magnitude().Data, and any other size selects 32-bit operands from SenaryPart().Key or Key.
 */
using System;

namespace App.Numerics
{
	internal partial class ValueNodes
	{
		private partial class NativeIntValue : ValueBase
		{
			/// <summary>
			/// Computes the signed product of this value and a. Operand order does not change the
			/// result, and checked arithmetic raises OverflowException when the product leaves the
			/// chosen width.
			/// </summary>
			public override ValueNode Absolute(ValueNode a)
			{
				// The operand is normalised before the kind tests, so the tests below see the
				// converted value rather than the Slot14 one.
				if (KindTests.IsKind(a, ConstantTokens.Slot14))
				{
					a = KindConverter.Convert(a, WaveformPlayer.Primary);
				}
				if (KindTests.IsKind(a, ConstantTokens.Slot15))
				{
					// A size of 8 takes the 64-bit path; any other size, such as 4, falls to the
					// 32-bit path below.
					if (PlatformChecks.SizeOf(RasterCanvas.NativeIntType) == 8)
					{
						// Both factors are read as Int64 from Magnitude().Data, so only a product
						// beyond the long range throws.
						return new NativeIntValue(checked(this.Magnitude().Data.AsInt64 * ((IntegerValue)a).Magnitude().Data.AsInt64));
					}
					// The product is formed as int before widening to long, so 65536 * 65536
					// throws OverflowException rather than yielding 4294967296.
					return new NativeIntValue((long)checked(this.SenaryPart().Key.AsInt32 * ((IntegerValue)a).Key.AsInt32));
				}
				else
				{
					// A Slot16 operand is read through the same accessors as this value,
					// Magnitude() for 64 bits and SenaryPart() for 32.
					if (KindTests.IsKind(a, ConstantTokens.Slot16))
					{
						if (PlatformChecks.SizeOf(RasterCanvas.NativeIntType) == 8)
						{
							return new NativeIntValue(checked(this.Magnitude().Data.AsInt64 * ((NativeIntValue)a).Magnitude().Data.AsInt64));
						}
						return new NativeIntValue((long)checked(this.SenaryPart().Key.AsInt32 * ((NativeIntValue)a).SenaryPart().Key.AsInt32));
					}
					// Operands of any kind other than Slot15 or Slot16 end here, after the Slot14
					// conversion has run.
					throw new InvalidOperandException();
				}
			}

			/// <summary>
			/// Computes the unsigned product. In the 64-bit Slot15 case, only the 32-bit Key of a
			/// is used, widened to ulong, while this value keeps its full 64-bit Magnitude.
			/// </summary>
			public override ValueNode MultiplyUnsigned(ValueNode a)
			{
				if (KindTests.IsKind(a, ConstantTokens.Slot14))
				{
					a = KindConverter.Convert(a, WaveformPlayer.Primary);
				}
				if (KindTests.IsKind(a, ConstantTokens.Slot15))
				{
					if (PlatformChecks.SizeOf(RasterCanvas.NativeIntType) == 8)
					{
						return new NativeIntValue(checked(this.Magnitude().Data.AsUInt64 * ((IntegerValue)a).Key.AsUInt32));
					}
					// Both factors are uint, so the checked product throws once it passes
					// 4294967295, as 65536u * 65536u does.
					return new NativeIntValue((long)checked(this.SenaryPart().Key.AsUInt32 * ((IntegerValue)a).Key.AsUInt32));
				}
				else
				{
					if (KindTests.IsKind(a, ConstantTokens.Slot16))
					{
						if (PlatformChecks.SizeOf(RasterCanvas.NativeIntType) == 8)
						{
							return new NativeIntValue(checked(this.Magnitude().Data.AsUInt64 * ((NativeIntValue)a).Magnitude().Data.AsUInt64));
						}
						return new NativeIntValue((ulong)checked(this.SenaryPart().Key.AsUInt32 * ((NativeIntValue)a).SenaryPart().Key.AsUInt32));
					}
					throw new InvalidOperandException();
				}
			}

			/// <summary>
			/// Computes the signed quotient this / a, truncated toward zero as C# integer division
			/// is: 7 / 2 gives 3 and -7 / 2 gives -3. A zero divisor throws DivideByZeroException.
			/// </summary>
			public override ValueNode Ceiling(ValueNode a)
			{
				if (KindTests.IsKind(a, ConstantTokens.Slot14))
				{
					a = KindConverter.Convert(a, WaveformPlayer.Primary);
				}
				if (KindTests.IsKind(a, ConstantTokens.Slot15))
				{
					if (PlatformChecks.SizeOf(RasterCanvas.NativeIntType) == 8)
					{
						return new NativeIntValue(this.Magnitude().Data.AsInt64 / ((IntegerValue)a).Magnitude().Data.AsInt64);
					}
					// In this checked context, int.MinValue / -1 throws OverflowException instead
					// of producing a value.
					return new NativeIntValue((long)(checked(this.SenaryPart().Key.AsInt32 / ((IntegerValue)a).Key.AsInt32)));
				}
				else
				{
					if (KindTests.IsKind(a, ConstantTokens.Slot16))
					{
						if (PlatformChecks.SizeOf(RasterCanvas.NativeIntType) == 8)
						{
							return new NativeIntValue(this.Magnitude().Data.AsInt64 / ((NativeIntValue)a).Magnitude().Data.AsInt64);
						}
						return new NativeIntValue((long)checked(this.SenaryPart().Key.AsInt32 / ((NativeIntValue)a).SenaryPart().Key.AsInt32));
					}
					throw new InvalidOperandException();
				}
			}

			/// <summary>
			/// Computes the signed quotient with the operands swapped, a / this. With a = 7 and
			/// this = 2 it yields 3, where Ceiling on the same pair gives 2 / 7 = 0. A zero in this
			/// value throws DivideByZeroException.
			/// </summary>
			public ValueNode DivideReversed(ValueNode a)
			{
				if (KindTests.IsKind(a, ConstantTokens.Slot14))
				{
					a = KindConverter.Convert(a, WaveformPlayer.Primary);
				}
				if (KindTests.IsKind(a, ConstantTokens.Slot15))
				{
					if (PlatformChecks.SizeOf(RasterCanvas.NativeIntType) == 8)
					{
						return new NativeIntValue(((IntegerValue)a).Magnitude().Data.AsInt64 / this.Magnitude().Data.AsInt64);
					}
					return new NativeIntValue((long)(((IntegerValue)a).Key.AsInt32 / this.SenaryPart().Key.AsInt32));
				}
				else
				{
					if (KindTests.IsKind(a, ConstantTokens.Slot16))
					{
						if (PlatformChecks.SizeOf(RasterCanvas.NativeIntType) == 8)
						{
							return new NativeIntValue(((NativeIntValue)a).Magnitude().Data.AsInt64 / this.Magnitude().Data.AsInt64);
						}
						return new NativeIntValue((long)(((NativeIntValue)a).SenaryPart().Key.AsInt32 / this.SenaryPart().Key.AsInt32));
					}
					throw new InvalidOperandException();
				}
			}

			/// <summary>
			/// Computes the unsigned quotient this / a. Both operands are read through the AsUInt64
			/// or AsUInt32 views, so the division is done on ulong or uint.
			/// </summary>
			public override ValueNode Round(ValueNode a)
			{
				if (KindTests.IsKind(a, ConstantTokens.Slot14))
				{
					a = KindConverter.Convert(a, WaveformPlayer.Primary);
				}
				if (KindTests.IsKind(a, ConstantTokens.Slot15))
				{
					if (PlatformChecks.SizeOf(RasterCanvas.NativeIntType) == 8)
					{
						return new NativeIntValue(this.Magnitude().Data.AsUInt64 / ((IntegerValue)a).Magnitude().Data.AsUInt64);
					}
					return new NativeIntValue((long)(checked(this.SenaryPart().Key.AsUInt32 / ((IntegerValue)a).Key.AsUInt32)));
				}
				else
				{
					if (KindTests.IsKind(a, ConstantTokens.Slot16))
					{
						if (PlatformChecks.SizeOf(RasterCanvas.NativeIntType) == 8)
						{
							return new NativeIntValue(this.Magnitude().Data.AsUInt64 / ((NativeIntValue)a).Magnitude().Data.AsUInt64);
						}
						return new NativeIntValue((ulong)checked(this.SenaryPart().Key.AsUInt32 / ((NativeIntValue)a).SenaryPart().Key.AsUInt32));
					}
					throw new InvalidOperandException();
				}
			}

			/// <summary>
			/// Computes the unsigned quotient a / this, the operand-swapped counterpart of Round: a
			/// = 10 and this = 3 give 3.
			/// </summary>
			public ValueNode DivideUnsignedReversed(ValueNode a)
			{
				if (KindTests.IsKind(a, ConstantTokens.Slot14))
				{
					a = KindConverter.Convert(a, WaveformPlayer.Primary);
				}
				if (KindTests.IsKind(a, ConstantTokens.Slot15))
				{
					if (PlatformChecks.SizeOf(RasterCanvas.NativeIntType) == 8)
					{
						return new NativeIntValue(((IntegerValue)a).Magnitude().Data.AsUInt64 / this.Magnitude().Data.AsUInt64);
					}
					return new NativeIntValue((long)(((IntegerValue)a).Key.AsUInt32 / this.SenaryPart().Key.AsUInt32));
				}
				else
				{
					if (KindTests.IsKind(a, ConstantTokens.Slot16))
					{
						if (PlatformChecks.SizeOf(RasterCanvas.NativeIntType) == 8)
						{
							return new NativeIntValue(((NativeIntValue)a).Magnitude().Data.AsUInt64 / this.Magnitude().Data.AsUInt64);
						}
						return new NativeIntValue((ulong)(((NativeIntValue)a).SenaryPart().Key.AsUInt32 / this.SenaryPart().Key.AsUInt32));
					}
					throw new InvalidOperandException();
				}
			}

			/// <summary>
			/// Computes the signed remainder this % a. The result takes the sign of this value, so
			/// -7 % 3 gives -1 and 7 % -3 gives 1. A zero divisor throws DivideByZeroException.
			/// </summary>
			public override ValueNode Truncate(ValueNode a)
			{
				if (KindTests.IsKind(a, ConstantTokens.Slot14))
				{
					a = KindConverter.Convert(a, WaveformPlayer.Primary);
				}
				if (KindTests.IsKind(a, ConstantTokens.Slot15))
				{
					if (PlatformChecks.SizeOf(RasterCanvas.NativeIntType) == 8)
					{
						return new NativeIntValue(this.Magnitude().Data.AsInt64 % ((IntegerValue)a).Magnitude().Data.AsInt64);
					}
					return new NativeIntValue((long)(checked(this.SenaryPart().Key.AsInt32 % ((IntegerValue)a).Key.AsInt32)));
				}
				else
				{
					if (KindTests.IsKind(a, ConstantTokens.Slot16))
					{
						if (PlatformChecks.SizeOf(RasterCanvas.NativeIntType) == 8)
						{
							return new NativeIntValue(this.Magnitude().Data.AsInt64 % ((NativeIntValue)a).Magnitude().Data.AsInt64);
						}
						return new NativeIntValue((long)checked(this.SenaryPart().Key.AsInt32 % ((NativeIntValue)a).SenaryPart().Key.AsInt32));
					}
					throw new InvalidOperandException();
				}
			}

			/// <summary>
			/// Computes the signed remainder a % this. With a = 7 and this = 3 it returns 1,
			/// whereas Truncate on the same pair returns 3 % 7 = 3.
			/// </summary>
			public ValueNode RemainderReversed(ValueNode a)
			{
				if (KindTests.IsKind(a, ConstantTokens.Slot14))
				{
					a = KindConverter.Convert(a, WaveformPlayer.Primary);
				}
				if (KindTests.IsKind(a, ConstantTokens.Slot15))
				{
					if (PlatformChecks.SizeOf(RasterCanvas.NativeIntType) == 8)
					{
						// The 64-bit branch takes the dividend from the operand's Magnitude() and
						// the divisor from this value's Magnitude().
						return new NativeIntValue(((IntegerValue)a).Magnitude().Data.AsInt64 % this.Magnitude().Data.AsInt64);
					}
					return new NativeIntValue((long)(((IntegerValue)a).Key.AsInt32 % this.SenaryPart().Key.AsInt32));
				}
				else
				{
					if (KindTests.IsKind(a, ConstantTokens.Slot16))
					{
						if (PlatformChecks.SizeOf(RasterCanvas.NativeIntType) == 8)
						{
							return new NativeIntValue(((NativeIntValue)a).Magnitude().Data.AsInt64 % this.Magnitude().Data.AsInt64);
						}
						return new NativeIntValue((long)(((NativeIntValue)a).SenaryPart().Key.AsInt32 % this.SenaryPart().Key.AsInt32));
					}
					throw new InvalidOperandException();
				}
			}

			/// <summary>
			/// Computes the unsigned remainder this % a over the AsUInt64 or AsUInt32 views; 10 % 4
			/// gives 2.
			/// </summary>
			public override ValueNode Minimum(ValueNode a)
			{
				if (KindTests.IsKind(a, ConstantTokens.Slot14))
				{
					a = KindConverter.Convert(a, WaveformPlayer.Primary);
				}
				if (KindTests.IsKind(a, ConstantTokens.Slot15))
				{
					if (PlatformChecks.SizeOf(RasterCanvas.NativeIntType) == 8)
					{
						return new NativeIntValue(this.Magnitude().Data.AsUInt64 % ((IntegerValue)a).Magnitude().Data.AsUInt64);
					}
					return new NativeIntValue((long)(checked(this.SenaryPart().Key.AsUInt32 % ((IntegerValue)a).Key.AsUInt32)));
				}
				else
				{
					if (KindTests.IsKind(a, ConstantTokens.Slot16))
					{
						if (PlatformChecks.SizeOf(RasterCanvas.NativeIntType) == 8)
						{
							return new NativeIntValue(this.Magnitude().Data.AsUInt64 % ((NativeIntValue)a).Magnitude().Data.AsUInt64);
						}
						return new NativeIntValue((ulong)checked(this.SenaryPart().Key.AsUInt32 % ((NativeIntValue)a).SenaryPart().Key.AsUInt32));
					}
					throw new InvalidOperandException();
				}
			}

			/// <summary>
			/// Computes the unsigned remainder a % this, with the operand order of Minimum swapped.
			/// A zero in this value throws DivideByZeroException.
			/// </summary>
			public ValueNode RemainderUnsignedReversed(ValueNode a)
			{
				if (KindTests.IsKind(a, ConstantTokens.Slot14))
				{
					a = KindConverter.Convert(a, WaveformPlayer.Primary);
				}
				if (KindTests.IsKind(a, ConstantTokens.Slot15))
				{
					if (PlatformChecks.SizeOf(RasterCanvas.NativeIntType) == 8)
					{
						// With a = 10 and this = 4, the result is 10 % 4 = 2.
						return new NativeIntValue(((IntegerValue)a).Magnitude().Data.AsUInt64 % this.Magnitude().Data.AsUInt64);
					}
					return new NativeIntValue((long)(((IntegerValue)a).Key.AsUInt32 % this.SenaryPart().Key.AsUInt32));
				}
				else
				{
					if (KindTests.IsKind(a, ConstantTokens.Slot16))
					{
						if (PlatformChecks.SizeOf(RasterCanvas.NativeIntType) == 8)
						{
							return new NativeIntValue(((NativeIntValue)a).Magnitude().Data.AsUInt64 % this.Magnitude().Data.AsUInt64);
						}
						return new NativeIntValue((ulong)(((NativeIntValue)a).SenaryPart().Key.AsUInt32 % this.SenaryPart().Key.AsUInt32));
					}
					// Only Slot15 and Slot16 operands, after the Slot14 conversion, reach an
					// arithmetic branch; every other kind ends here.
					throw new InvalidOperandException();
				}
			}
		}
	}
}
