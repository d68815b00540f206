/*
 * Defines an abstract base whose members every derived interpreter value must implement, and one
 * concrete holder for floating-point numbers. TypeDescriptor declares conversions to each integer
 * width, boxed float forms, arithmetic, comparisons and cloning. FloatValue keeps the number as a
 * double plus a ValueKind2 tag, so float and double inputs share one storage field and differ only
 * by tag. Its As and Widen conversions truncate toward zero without overflow checks. Its Narrow
 * conversions run in a checked context and throw OverflowException when the value does not fit.
 */
namespace CilInterpreter
{
	partial class InterpreterTypes
	{
		/// <summary>
		/// Concrete values get their own conversion, arithmetic and comparison rules by overriding
		/// the abstract members below.
		/// </summary>
		private abstract class TypeDescriptor : StackValue
		{
			public abstract bool IsZero();

			public abstract bool IsNotDefined();

			/// <summary>
			/// An implementation picks its conversion by the ValueKind2 code; FloatValue throws for
			/// codes it does not handle.
			/// </summary>
			public abstract StackValue ConvertTo(ValueKind2 kind);

			public abstract IntegerValue AsBoolean();

			public abstract IntegerValue AsSByte();

			public abstract IntegerValue AsByte();

			public abstract IntegerValue AsInt16();

			public abstract IntegerValue AsUInt16();

			public abstract IntegerValue AsInt32();

			public abstract IntegerValue AsUInt32();

			public abstract LongValue	AsInt64();

			public abstract LongValue	AsUInt64();

			public abstract IntegerValue WidenSByte();

			public abstract IntegerValue WidenInt16();

			public abstract IntegerValue WidenInt32();

			public abstract LongValue	WidenInt64();

			public abstract IntegerValue WidenByte();

			public abstract IntegerValue WidenUInt16();

			public abstract IntegerValue WidenUInt32();

			public abstract LongValue	WidenUInt64();

			public abstract IntegerValue NarrowToSByte();

			public abstract IntegerValue CheckedNarrowToSByte();

			public abstract IntegerValue CheckedNarrowToInt16();

			public abstract IntegerValue NarrowToInt16();

			public abstract IntegerValue CheckedNarrowToInt32();

			public abstract IntegerValue NarrowToInt32();

			public abstract LongValue	NarrowToInt64();

			public abstract LongValue	CheckedNarrowToInt64();

			public abstract IntegerValue NarrowToByte();

			public abstract IntegerValue CheckedNarrowToByte();

			public abstract IntegerValue AsSingleValue();

			public abstract IntegerValue AsDoubleValue();

			public abstract IntegerValue AsNumericValue();

			public abstract IntegerValue AsCharValue();

			public abstract LongValue	AsStringValue();

			public abstract LongValue	AsDecimalValue();

			public abstract FloatValue AsSingleBox();

			public abstract FloatValue AsDoubleBox();

			public abstract FloatValue AsNumericBox();

			public abstract NativeIntValue AsTextValue();

			public abstract NativeIntValue AsDateValue();

			public abstract NativeIntValue AsBinaryValue();

			public abstract NativeIntValue AsGuidValue();

			public abstract NativeIntValue AsObjectValue();

			public abstract NativeIntValue AsTimeValue();

			public abstract StackValue Duplicate();

			public abstract StackValue Add(StackValue other);
			public abstract StackValue Subtract(StackValue other);
			public abstract StackValue Multiply(StackValue other);
			public abstract StackValue Divide(StackValue other);
			public abstract StackValue Modulo(StackValue other);
			public abstract StackValue ShiftLeft(StackValue other);
			public abstract StackValue ShiftRight(StackValue other);
			public abstract StackValue BitwiseAnd(StackValue other);
			public abstract StackValue BitwiseOr(StackValue other);
			public abstract StackValue BitwiseXor(StackValue other);
			public abstract StackValue Power(StackValue other);
			public abstract StackValue IntegerDivide(StackValue other);
			public abstract StackValue Concatenate(StackValue other);
			public abstract StackValue Coalesce(StackValue other);
			public abstract StackValue Compare(StackValue other);
			public abstract StackValue Negate();
			public abstract StackValue Remainder(StackValue other);
			/// <summary>
			/// Duplicate returns a StackValue, but CloneValue returns a TypeDescriptor, so callers
			/// keep access to these members without a cast.
			/// </summary>
			public abstract TypeDescriptor CloneValue();

			public abstract StackValue Maximum(StackValue other);

			public abstract StackValue Minimum(StackValue other);

			public abstract StackValue Coerce(StackValue other);

			public abstract bool IsEqualTo(StackValue other);
			public abstract bool IsNotEqualTo(StackValue other);
			public abstract bool IsLessThan(StackValue other);
			public abstract bool IsGreaterThan(StackValue other);
			public abstract bool IsLessOrEqual(StackValue other);
			public abstract bool IsGreaterOrEqual(StackValue other);
			public abstract bool IsIdentical(StackValue other);
			public abstract bool IsDifferent(StackValue other);

			/// <summary>
			/// Subclasses inherit this unless they override it again, so a stack value of any such
			/// subclass reports true.
			/// </summary>
			internal override bool IsPointer()
			{
				return true;
			}
		}

		private partial class FloatValue : TypeDescriptor
		{
			/// <summary>
			/// The constructors store every input here as a double; a float widens to double
			/// exactly, so nothing is lost.
			/// </summary>
			public double	Value;

			/// <summary>
			/// A tag separate from the base Kind. The constructors default it to 9 for float input
			/// and 10 for double input. ConvertTo(Type) reads it when choosing between float and
			/// double.
			/// </summary>
			public ValueKind2	Kind2;

			/// <summary>
			/// Copies the number and the tag from another FloatValue but leaves Kind unchanged. The
			/// casts throw InvalidCastException when other is not a FloatValue.
			/// </summary>
			internal override void MergeFrom(StackValue other)
			{
				Value = ((FloatValue)other).Value;
				Kind2 = ((FloatValue)other).Kind2;
			}

			/// <summary>
			/// Hands the store to ProfileStore with this instance, the source and the Alpha
			/// selector; unlike MergeFrom, it does no cast itself.
			/// </summary>
			internal override void StoreFrom(StackValue other)
			{
				ProfileStore.Invoke(this, other, ProfileStore.Alpha);
			}

			/// <summary>
			/// Each constructor here sets Kind to 5, except the copy constructor, which takes Kind
			/// from the source.
			/// </summary>
			public FloatValue(double value)
			{
				Kind = (StackValueKind)5;
				Kind2 = (ValueKind2)10;
				Value = value;
			}

			/// <summary>
			/// Copies all three fields, so the new instance is separate: later changes to its Value
			/// do not touch the source.
			/// </summary>
			public FloatValue(FloatValue other)
			{
				Kind = other.Kind;
				Kind2 = other.Kind2;
				Value = other.Value;
			}

			/// <summary>
			/// Built on the copy constructor, so a clone keeps both the Kind and the Kind2 of the
			/// original.
			/// </summary>
			public override TypeDescriptor CloneValue()
			{
				return new FloatValue(this);
			}

			/// <summary>
			/// For callers that must choose the tag themselves rather than take the default of 10.
			/// </summary>
			public FloatValue(double value, ValueKind2 kind)
			{
				Kind = (StackValueKind)5;
				Value = value;
				Kind2 = kind;
			}

			/// <summary>
			/// The float widens to double exactly; for example 0.1f is stored as the double nearest
			/// that float, not as 0.1.
			/// </summary>
			public FloatValue(float value)
			{
				Kind = (StackValueKind)5;
				Value = value;
				Kind2 = (ValueKind2)9;
			}

			public FloatValue(float value, ValueKind2 kind)
			{
				Kind = (StackValueKind)5;
				Value = value;
				Kind2 = kind;
			}

			/// <summary>
			/// True for both +0.0 and -0.0, and false for NaN, since NaN compares unequal to
			/// everything.
			/// </summary>
			public override bool IsZero()
			{
				return Value == 0.0;
			}

			/// <summary>
			/// Uses the same TruthCheck as AsBoolean, so this is true exactly when AsBoolean would
			/// give 0.
			/// </summary>
			public override bool IsNotDefined()
			{
				return !TypeChecks.Invoke(this, TypeChecks.TruthCheck);
			}

			/// <summary>
			/// Value is passed by ref to SpinelHolder with its Primary selector, which produces the
			/// returned string.
			/// </summary>
			public override string ToString()
			{
				return SpinelHolder.Invoke(ref Value, SpinelHolder.Primary);
			}

			/// <summary>
			/// Dispatches on the target code. Codes 9 and 10 give boxed float results and 11 gives
			/// 0 or 1. Codes 1 through 8 match the kind codes the As methods below attach. Any
			/// other code throws a System.Exception whose message is the text of
			/// ArithmeticErrorKind value 4.
			/// </summary>
			public override StackValue ConvertTo(ValueKind2 kind)
			{
				switch (kind)
				{
				case (ValueKind2)9:
					return AsSingleBox();
				case (ValueKind2)10:
					return AsDoubleBox();
				case (ValueKind2)11:
					return AsBoolean();
				case (ValueKind2)1:
					return AsSByte();
				case (ValueKind2)2:
					return AsByte();
				case (ValueKind2)3:
					return AsInt16();
				case (ValueKind2)4:
					return AsUInt16();
				case (ValueKind2)5:
					return AsInt32();
				case (ValueKind2)6:
					return AsUInt32();
				case (ValueKind2)7:
					return AsInt64();
				case (ValueKind2)8:
					return AsUInt64();
				default:
					throw new System.Exception(((ArithmeticErrorKind)4).ToString());
				}
			}

			/// <summary>
			/// Picks a CLR object for the requested type. The target may first be replaced through
			/// SingletonCatalog, when a StateHolder107 check and TypeChecks.ByRefCheck both pass.
			/// Tests against float, then double, follow, and the first match wins. Failing those, a
			/// value tagged 9 comes back as a float when the target passes the null or object test.
			/// Every other case returns the double.
			/// </summary>
			internal override object ConvertTo(System.Type type)
			{
				if (StateHolder107.Invoke(type, null, StateHolder107.SharedInstance276) && TypeChecks.Invoke(type, TypeChecks.ByRefCheck))
				{
					type = SingletonCatalog.Invoke(type, SingletonCatalog.Kappa);
				}
				if (StateHolder107.Invoke(type, TypeResolver.Invoke(typeof(float).TypeHandle, TypeResolver.Instance), StateHolder107.SharedInstance277))
				{
					return (float)Value;
				}
				if (StateHolder107.Invoke(type, TypeResolver.Invoke(typeof(double).TypeHandle, TypeResolver.Instance), StateHolder107.SharedInstance277))
				{
					return Value;
				}
				if((StateHolder107.Invoke(type, null, StateHolder107.SharedInstance277) || StateHolder107.Invoke(type, TypeResolver.Invoke(typeof(object).TypeHandle, TypeResolver.Instance), StateHolder107.SharedInstance277)) && Kind2 == (ValueKind2)9)
				{
					return (float)Value;
				}
				return Value;
			}

			/// <summary>
			/// Yields 1 or 0, decided by TypeChecks.TruthCheck, in an IntegerValue built without an
			/// explicit kind code.
			/// </summary>
			public override IntegerValue AsBoolean()
			{
				return new IntegerValue(TypeChecks.Invoke(this, TypeChecks.TruthCheck) ? 1 : 0);
			}

			internal override bool IsEmpty()
			{
				return TypeChecks.Invoke(this, TypeChecks.EmptyCheck);
			}

			/// <summary>
			/// The As conversions run unchecked and truncate toward zero: 3.7 gives 3 and -3.7
			/// gives -3. C# leaves the result unspecified when the double is NaN or out of range
			/// for the target.
			/// </summary>
			public override IntegerValue AsSByte()
			{
				return new IntegerValue((int)(sbyte)Value, (ValueKind2)1);
			}

			public override IntegerValue AsByte()
			{
				// Narrowed to byte, then passed as uint, so the IntegerValue gets a non-negative
				// number tagged 2.
				return new IntegerValue((uint)(byte)Value, (ValueKind2)2);
			}

			public override IntegerValue AsInt16()
			{
				return new IntegerValue((int)(short)Value, (ValueKind2)3);
			}

			public override IntegerValue AsUInt16()
			{
				return new IntegerValue((uint)(ushort)Value, (ValueKind2)4);
			}

			public override IntegerValue AsInt32()
			{
				return new IntegerValue((int)Value, (ValueKind2)5);
			}

			public override IntegerValue AsUInt32()
			{
				return new IntegerValue((uint)Value, (ValueKind2)6);
			}

			public override LongValue	AsInt64()
			{
				return new LongValue((long)Value, (ValueKind2)7);
			}

			/// <summary>
			/// The LongValue gets a ulong here, while AsInt64 passes a long; both come from the
			/// same double.
			/// </summary>
			public override LongValue AsUInt64()
			{
				return new LongValue((ulong)Value, (ValueKind2)8);
			}

			/// <summary>
			/// Each Widen method only calls the matching As method, so widening follows the same
			/// unchecked truncation.
			/// </summary>
			public override IntegerValue WidenSByte()
			{
				return AsSByte();
			}

			public override IntegerValue WidenInt16()
			{
				return AsInt16();
			}

			public override IntegerValue WidenInt32()
			{
				return AsInt32();
			}

			public override LongValue	WidenInt64()
			{
				return AsInt64();
			}

			public override IntegerValue WidenByte()
			{
				return AsByte();
			}

			public override IntegerValue WidenUInt16()
			{
				return AsUInt16();
			}

			public override IntegerValue WidenUInt32()
			{
				return AsUInt32();
			}

			public override LongValue	WidenUInt64()
			{
				return AsUInt64();
			}

			/// <summary>
			/// Both this and CheckedNarrowToSByte run checked: 127.9 truncates to 127 and fits,
			/// while 128.0 or NaN throws OverflowException.
			/// </summary>
			public override IntegerValue NarrowToSByte()
			{
				checked
				{
					return new IntegerValue((int)(sbyte)Value, (ValueKind2)1);
				}
			}

			public override IntegerValue CheckedNarrowToSByte()
			{
				checked
				{
					return new IntegerValue((int)(sbyte)Value, (ValueKind2)1);
				}
			}

			/// <summary>
			/// The same checked pattern at 16 bits: 40000.0 exceeds 32767 and throws
			/// OverflowException.
			/// </summary>
			public override IntegerValue CheckedNarrowToInt16()
			{
				checked
				{
					return new IntegerValue((int)(short)Value, (ValueKind2)3);
				}
			}

			public override IntegerValue NarrowToInt16()
			{
				checked
				{
					return new IntegerValue((int)(short)Value, (ValueKind2)3);
				}
			}

			/// <summary>
			/// A checked conversion straight to int: 2147483647.5 truncates to 2147483647 and fits,
			/// while 2147483648.0 throws.
			/// </summary>
			public override IntegerValue CheckedNarrowToInt32()
			{
				checked
				{
					return new IntegerValue((int)Value, (ValueKind2)5);
				}
			}

			public override IntegerValue NarrowToInt32()
			{
				checked
				{
					return new IntegerValue((int)Value, (ValueKind2)5);
				}
			}

			/// <summary>
			/// A checked conversion to long; magnitudes of 2^63 or more, infinities and NaN throw
			/// OverflowException.
			/// </summary>
			public override LongValue	NarrowToInt64()
			{
				checked
				{
					return new LongValue((long)Value, (ValueKind2)7);
				}
			}

			public override LongValue	CheckedNarrowToInt64()
			{
				checked
				{
					return new LongValue((long)Value, (ValueKind2)7);
				}
			}

			/// <summary>
			/// The byte is widened to int, so the stored number lies in 0 to 255. -1.0 throws,
			/// while -0.5 truncates to 0 and passes.
			/// </summary>
			public override IntegerValue NarrowToByte()
			{
				checked
				{
					return new IntegerValue((int)(byte)Value, (ValueKind2)2);
				}
			}

			public override IntegerValue CheckedNarrowToByte()
			{
				checked
				{
					return new IntegerValue((int)(byte)Value, (ValueKind2)2);
				}
			}
		}
	}
}
