/*
 * Converts a boxed host value into the interpreter's own stack value for a requested host type,
 * and wraps arbitrary objects as object stack values. Wrap classifies both the requested type and
 * the value into element types, then picks a constructor from that pair, widening narrow integers
 * to int-sized or long-sized holders tagged with the requested kind. Pairs it does not accept
 * throw InvalidCastException. WrapObject and AsComplexValue form a separate path that either
 * yields a TypeDescriptor or falls back to a plain ObjectValue, which stores the raw reference and
 * an optional declared type.
 */
namespace CilInterpreter
{
	internal partial class InterpreterTypes
	{
		internal abstract partial class StackValue
		{
			/// <summary>
			/// Parameter a is the target host type and b the boxed value. The result's kind tag
			/// always follows a, not b.
			/// </summary>
			internal static StackValue Wrap(global::System.Type a, object b)
			{
				ElementType targetType = SelfHolder76.Invoke(a, SelfHolder76.Slot1);
				// A null b keeps ElementType.Null. The Boolean target maps that to false; every
				// other target either throws or handles null through its own conversion.
				ElementType valueType = ElementType.Null;
				if (b != null)
				{
					valueType = SelfHolder76.Invoke(RegistryHolder.Invoke(b, RegistryHolder.Slot1), SelfHolder76.Slot1);
				}
				// If the target element type matches no case below, result stays null and only the
				// nullable wrapping at the end can change it.
				StackValue result = null;
				switch (targetType)
				{
				case ElementType.Null:
					throw new global::System.InvalidCastException();
				// Each case unboxes with the exact type named in that case before widening,
				// because unboxing a boxed value to any other type throws InvalidCastException.
				// Signed sources sign-extend: an sbyte -1 becomes int -1, tagged as Char.
				case ElementType.Char:
					switch (valueType)
					{
					case ElementType.Char:
						result = new IntegerValue((int)(char)b, ValueKind2.Char);
						break;
					case ElementType.Byte:
						result = new IntegerValue((int)(byte)b, ValueKind2.Char);
						break;
					case ElementType.SByte:
						result = new IntegerValue((int)(sbyte)b, ValueKind2.Char);
						break;
					case ElementType.UInt16:
						result = new IntegerValue((int)(ushort)b, ValueKind2.Char);
						break;
					case ElementType.Int16:
						result = new IntegerValue((int)(short)b, ValueKind2.Char);
						break;
					case ElementType.UInt32:
						result = new IntegerValue((int)(uint)b, ValueKind2.Char);
						break;
					case ElementType.Int32:
						result = new IntegerValue((int)b, ValueKind2.Char);
						break;
					default:
						throw new global::System.InvalidCastException();
					}
					break;
				// This applies whatever the value's element type is. Because of the as-cast, a
				// non-string b yields a literal holding null instead of throwing.
				case ElementType.String:
					result = new StringLiteral(b as string);
					break;
				case ElementType.Byte:
					switch (valueType)
					{
					case ElementType.Byte:
						result = new IntegerValue((int)(byte)b, ValueKind2.Byte);
						break;
					case ElementType.Char:
						result = new IntegerValue((int)(byte)(char)b, ValueKind2.Byte);
						break;
					case ElementType.Boolean:
						if ((bool)b)
						{
							result = new IntegerValue(1, ValueKind2.Byte);
						}
						else
						{
							result = new IntegerValue(0, ValueKind2.Byte);
						}
						break;
					case ElementType.SByte:
						// Reinterprets the sign bit: sbyte -1 becomes byte 255, then int 255.
						result = new IntegerValue((int)(byte)(sbyte)b, ValueKind2.Byte);
						break;
					default:
						throw new global::System.InvalidCastException();
					}
					break;
				case ElementType.SByte:
					switch (valueType)
					{
					case ElementType.SByte:
						result = new IntegerValue((int)(sbyte)b, ValueKind2.SByte);
						break;
					case ElementType.Char:
						result = new IntegerValue((int)(sbyte)(char)b, ValueKind2.SByte);
						break;
					case ElementType.Boolean:
						if ((bool)b)
						{
							result = new IntegerValue(1, ValueKind2.SByte);
						}
						else
						{
							result = new IntegerValue(0, ValueKind2.SByte);
						}
						break;
					case ElementType.Byte:
						// The reverse reinterpretation: byte 200 becomes sbyte -56.
						result = new IntegerValue((int)(sbyte)(byte)b, ValueKind2.SByte);
						break;
					default:
						throw new global::System.InvalidCastException();
					}
					break;
				// Unlike the Char target, the 16-bit, 32-bit and 64-bit targets accept only their
				// own type, char and bool. Other integer widths throw even when the value would
				// fit.
				case ElementType.UInt16:
					switch (valueType)
					{
					case ElementType.UInt16:
						result = new IntegerValue((int)(ushort)b, ValueKind2.UInt16);
						break;
					case ElementType.Char:
						result = new IntegerValue((int)(char)b, ValueKind2.UInt16);
						break;
					case ElementType.Boolean:
						if ((bool)b)
						{
							result = new IntegerValue(1, ValueKind2.UInt16);
						}
						else
						{
							result = new IntegerValue(0, ValueKind2.UInt16);
						}
						break;
					default:
						throw new global::System.InvalidCastException();
					}
					break;
				case ElementType.Int16:
					switch (valueType)
					{
					case ElementType.Int16:
						result = new IntegerValue((int)(short)b, ValueKind2.Int16);
						break;
					case ElementType.Char:
						result = new IntegerValue((int)(short)(char)b, ValueKind2.Int16);
						break;
					case ElementType.Boolean:
						if ((bool)b)
						{
							result = new IntegerValue(1, ValueKind2.Int16);
						}
						else
						{
							result = new IntegerValue(0, ValueKind2.Int16);
						}
						break;
					default:
						throw new global::System.InvalidCastException();
					}
					break;
				case ElementType.UInt32:
					switch (valueType)
					{
					case ElementType.UInt32:
						// Uses the uint overload of IntegerValue, so no int conversion takes place
						// here.
						result = new IntegerValue((uint)b, ValueKind2.UInt32);
						break;
					case ElementType.Char:
						result = new IntegerValue((uint)(char)b, ValueKind2.UInt32);
						break;
					case ElementType.Boolean:
						if ((bool)b)
						{
							result = new IntegerValue(1u, ValueKind2.UInt32);
						}
						else
						{
							result = new IntegerValue(0u, ValueKind2.UInt32);
						}
						break;
					default:
						throw new global::System.InvalidCastException();
					}
					break;
				case ElementType.Int32:
					switch (valueType)
					{
					case ElementType.Int32:
						result = new IntegerValue((int)b, ValueKind2.Int32);
						break;
					case ElementType.Char:
						result = new IntegerValue((int)(char)b, ValueKind2.Int32);
						break;
					case ElementType.Boolean:
						if ((bool)b)
						{
							result = new IntegerValue(1, ValueKind2.Int32);
						}
						else
						{
							result = new IntegerValue(0, ValueKind2.Int32);
						}
						break;
					default:
						throw new global::System.InvalidCastException();
					}
					break;
				case ElementType.UInt64:
					switch (valueType)
					{
					case ElementType.UInt64:
						result = new LongValue((ulong)b, ValueKind2.UInt64);
						break;
					case ElementType.Char:
						result = new LongValue((ulong)(char)b, ValueKind2.UInt64);
						break;
					case ElementType.Boolean:
						if ((bool)b)
						{
							result = new LongValue(1uL, ValueKind2.UInt64);
						}
						else
						{
							result = new LongValue(0uL, ValueKind2.UInt64);
						}
						break;
					default:
						throw new global::System.InvalidCastException();
					}
					break;
				case ElementType.Int64:
					switch (valueType)
					{
					case ElementType.Int64:
						result = new LongValue((long)b, ValueKind2.Int64);
						break;
					case ElementType.Char:
						result = new LongValue((long)(char)b, ValueKind2.Int64);
						break;
					case ElementType.Boolean:
						if ((bool)b)
						{
							result = new LongValue(1L, ValueKind2.Int64);
						}
						else
						{
							result = new LongValue(0L, ValueKind2.Int64);
						}
						break;
					default:
						throw new global::System.InvalidCastException();
					}
					break;
				case ElementType.Boolean:
					// Numeric values map to nonzero-is-true. The default branch sits before the
					// throwing cases in source order, but C# ignores label order, so those listed
					// types still throw. Any other element type, including Object, becomes true
					// exactly when b is not null.
					switch (valueType)
					{
					case ElementType.Boolean:
						result = new IntegerValue((bool)b);
						break;
					case ElementType.Null:
						result = new IntegerValue(false);
						break;
					case ElementType.Byte:
						result = new IntegerValue((byte)b != 0);
						break;
					case ElementType.SByte:
						result = new IntegerValue((sbyte)b != 0);
						break;
					case ElementType.UInt16:
						result = new IntegerValue((ushort)b != 0);
						break;
					case ElementType.Int16:
						result = new IntegerValue((short)b != 0);
						break;
					case ElementType.UInt32:
						result = new IntegerValue((uint)b != 0u);
						break;
					case ElementType.Int32:
						result = new IntegerValue((int)b != 0);
						break;
					case ElementType.UInt64:
						result = new IntegerValue((ulong)b != 0uL);
						break;
					case ElementType.Int64:
						result = new IntegerValue((long)b != 0L);
						break;
					default:
						result = new IntegerValue(b != null);
						break;
					case ElementType.Single:
					case ElementType.Double:
					case ElementType.IntPtr:
					case ElementType.UIntPtr:
					case ElementType.String:
					case ElementType.Char:
					case ElementType.ValueType:
						throw new global::System.InvalidCastException();
					}
					break;
				// Native integers and floating-point targets need an exact element-type match. For
				// example, a boxed int passed for a Double target throws rather than converting.
				case ElementType.IntPtr:
					if (valueType == ElementType.IntPtr)
					{
						result = new NativeIntValue((global::System.IntPtr)b);
						break;
					}
					throw new global::System.InvalidCastException();
				case ElementType.UIntPtr:
					if (valueType == ElementType.UIntPtr)
					{
						result = new NativeIntValue((global::System.UIntPtr)b);
						break;
					}
					throw new global::System.InvalidCastException();
				case ElementType.Single:
					if (valueType == ElementType.Single)
					{
						result = new FloatValue((float)b);
						break;
					}
					throw new global::System.InvalidCastException();
				case ElementType.Double:
					if (valueType == ElementType.Double)
					{
						result = new FloatValue((double)b);
						break;
					}
					throw new global::System.InvalidCastException();
				case ElementType.Object:
					// A char value for an Object target is kept as a plain ObjectValue. Every
					// other value, null included, goes through the same Holder44 call used for
					// ValueType and Pointer targets.
					if (valueType == ElementType.Char)
					{
						result = new ObjectValue(b);
						break;
					}
					result = Holder44.Invoke(b, Holder44.Instance);
					break;
				case ElementType.ValueType:
				case ElementType.Pointer:
					result = Holder44.Invoke(b, Holder44.Instance);
					break;
				}
				// This check runs after every case, so a NullableValue can wrap a null result. Its
				// second argument is derived from a.
				if (ChannelSelector.Invoke(a, ChannelSelector.Slot1))
				{
					result = new NullableValue(result, SingletonCatalog.Invoke(a, SingletonCatalog.Kappa));
				}
				return result;
			}

			/// <summary>
			/// A null argument skips the check and becomes an ObjectValue holding null.
			/// </summary>
			private static StackValue WrapObject(object a)
			{
				if (a != null && ChannelSelector.Invoke(RegistryHolder.Invoke(a, RegistryHolder.Slot1), ChannelSelector.Slot2))
				{
					// A type is derived from a's own type. a is converted with it, and both are
					// handed to RibbonHost. The object is returned as a descriptor only if
					// AsComplexValue finds one in that result.
					global::System.Type type = SortOrder.Invoke(RegistryHolder.Invoke(a, RegistryHolder.Slot1), SortOrder.Descending);
					object converted = SingletonHolder35.Invoke(a, type, SingletonHolder35.Instance049);
					StackValue stackValue = AsComplexValue(RibbonHost.Invoke(type, converted, RibbonHost.Instance));
					if (stackValue != null)
					{
						// AsComplexValue already returns TypeDescriptor, so this cast never turns
						// a non-null value into null.
						return stackValue as TypeDescriptor;
					}
				}
				// Reached when the check fails or when no descriptor could be extracted.
				return new ObjectValue(a);
			}

			/// <summary>
			/// Returns a directly if it already is a TypeDescriptor. Otherwise, when the check on a
			/// passes, it tries the value obtained through SelfHolder95. The result is null if
			/// neither step gives a TypeDescriptor.
			/// </summary>
			private static TypeDescriptor AsComplexValue(StackValue a)
			{
				TypeDescriptor typeDescriptor = a as TypeDescriptor;
				if (typeDescriptor == null && ChannelSelector.Invoke(a, ChannelSelector.Slot3))
				{
					typeDescriptor = SelfHolder95.Invoke(a, SelfHolder95.Slot1) as TypeDescriptor;
				}
				return typeDescriptor;
			}

			/// <summary>
			/// Runs once per application domain, before the first creation of a StackValue or the
			/// first use of any static member such as Wrap.
			/// </summary>
			static StackValue()
			{
				Canvas2.Invoke(Canvas2.Crimson);
			}
		}

		private partial class ObjectValue : StackValue
		{
			/// <summary>
			/// The raw host reference. It may be null, which ToString reports specially.
			/// </summary>
			public object Value;

			/// <summary>
			/// Optional. The single-argument constructor leaves it null, and MergeFrom changes it
			/// only when the source is another ObjectValue.
			/// </summary>
			public global::System.Type DeclaredType;

			/// <summary>
			/// The chained constructor already makes the same two Canvas2 calls, so constructing
			/// through this overload runs each of them twice.
			/// </summary>
			public ObjectValue()
				: this((object)null)
			{
				Canvas2.Invoke(Canvas2.Azure);
				Canvas2.Invoke(Canvas2.Amber);
			}

			/// <summary>
			/// With an ObjectValue source both fields are copied. Any other source replaces only
			/// Value, with the SelfHolder95 result, and leaves DeclaredType unchanged.
			/// </summary>
			internal override void MergeFrom(StackValue a)
			{
				if (a is ObjectValue)
				{
					Value = ((ObjectValue)a).Value;
					DeclaredType = ((ObjectValue)a).DeclaredType;
				}
				else
				{
					Value = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
			}

			/// <summary>
			/// Delegates entirely to ProfileStore, passing this instance as the destination and a
			/// as the source.
			/// </summary>
			internal override void StoreFrom(StackValue a)
			{
				ProfileStore.Invoke(this, a, ProfileStore.Alpha);
			}

			public ObjectValue(object a)
				: base(ValueCategory.Object)
			{
				Canvas2.Invoke(Canvas2.Azure);
				Canvas2.Invoke(Canvas2.Amber);
				Value = a;
				DeclaredType = null;
			}

			public ObjectValue(object a, global::System.Type b)
				: base(ValueCategory.Object)
			{
				Canvas2.Invoke(Canvas2.Azure);
				Canvas2.Invoke(Canvas2.Amber);
				Value = a;
				DeclaredType = b;
			}

			/// <summary>
			/// A non-null Value is formatted through BuilderToString. A null Value prints the name
			/// of the ArithmeticErrorKind.Null member.
			/// </summary>
			public override string ToString()
			{
				if (Value != null)
				{
					return BuilderToString.Invoke(Value, BuilderToString.Slot1);
				}
				return ArithmeticErrorKind.Null.ToString();
			}
		}
	}
}
