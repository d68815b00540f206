/*
 * Builds a ValueNode that holds a boxed value converted to a requested target type. Create sorts
 * both the target type and the value (through TypeTokens.Invoke with Slot10) into TypeCodeKind
 * values with BufferPool.Invoke, then picks a node class for each pair: IntegerValue tagged with a
 * ValueKind for small integers, chars and booleans, Int64Value for 64-bit targets, DoubleValue for
 * floating targets, NativeIntValue for native integers, StringNode for strings, and
 * ProfileHolder.Invoke or EqualityDispatch for object, value-type and reference targets. Many
 * pairs without a case throw InvalidCastException. EqualityDispatch carries an arbitrary object
 * and an optional Type, and can take its value from another node through Replace.
 */
using System;

namespace App.Numerics
{
    internal partial class ValueNodes
    {
        internal abstract partial class ValueNode
        {
            /// <summary>
            /// The runtime runs this once, before the first instance of ValueNode or a derived node
            /// is made or any of its static members is used, so MarkupRenderer.Invoke with Primary
            /// always happens before Create.
            /// </summary>
            static ValueNode()
            {
                MarkupRenderer.Invoke(MarkupRenderer.Primary);
            }

            /// <summary>
            /// The outer switch picks on the target kind and the inner switch on the source kind.
            /// The result is only wrapped in a TypedNode afterwards when the target type passes the
            /// Slot8 check.
            /// </summary>
            internal static ValueNodes.ValueNode Create(Type a, object b)
            {
                // c is the kind of the target type a, and it decides which family of node is
                // built.
                ValueNodes.TypeCodeKind c = BufferPool.Invoke(a, BufferPool.Primary);
                // A null value keeps the Null kind. In the inner switches only the Boolean target
                // maps Null, to false. Object, ValueType and Reference targets pass null on to
                // ProfileHolder.Invoke, the String target yields a StringNode over null, and the
                // other targets throw.
                ValueNodes.TypeCodeKind sourceKind = ValueNodes.TypeCodeKind.Null;
                if (b != null)
                {
                    sourceKind = BufferPool.Invoke(TypeTokens.Invoke(b, TypeTokens.Slot10), BufferPool.Primary);
                }
                ValueNodes.ValueNode node = null;
                switch (c)
                {
                    case ValueNodes.TypeCodeKind.Null:
                        // A target classified as Null can never be built.
                        throw new InvalidCastException();
                    case ValueNodes.TypeCodeKind.Char:
                        switch (sourceKind)
                        {
                            // The default label is written first, but C# reaches it only when no
                            // other label matches. A Char source is therefore handled here, and
                            // any kind not listed below throws.
                            default:
                                if (sourceKind == ValueNodes.TypeCodeKind.Char)
                                {
                                    // Every source in this block keeps ValueKind.Char, so the node
                                    // stores the numeric code, for example (byte)65 gives
                                    // IntegerValue(65, Char).
                                    node = new ValueNodes.IntegerValue((int) (char) b, ValueNodes.ValueKind.Char);
                                    break;
                                }
                                throw new InvalidCastException();
                            case ValueNodes.TypeCodeKind.Byte:
                                node = new ValueNodes.IntegerValue((int) (byte) b, ValueNodes.ValueKind.Char);
                                break;
                            case ValueNodes.TypeCodeKind.SByte:
                                node = new ValueNodes.IntegerValue((int) (sbyte) b, ValueNodes.ValueKind.Char);
                                break;
                            case ValueNodes.TypeCodeKind.UInt16:
                                node = new ValueNodes.IntegerValue((int) (ushort) b, ValueNodes.ValueKind.Char);
                                break;
                            case ValueNodes.TypeCodeKind.Int16:
                                node = new ValueNodes.IntegerValue((int) (short) b, ValueNodes.ValueKind.Char);
                                break;
                            case ValueNodes.TypeCodeKind.UInt32:
                                // In an unchecked context a uint above int.MaxValue wraps, so
                                // 4294967295 is stored as -1.
                                node = new ValueNodes.IntegerValue((int) (uint) b, ValueNodes.ValueKind.Char);
                                break;
                            case ValueNodes.TypeCodeKind.Int32:
                                node = new ValueNodes.IntegerValue((int) b, ValueNodes.ValueKind.Char);
                                break;
                        }

                        break;
                    case ValueNodes.TypeCodeKind.String:
                        // The as operator gives null instead of throwing when b is not a string,
                        // so the String target accepts every source kind.
                        node = new ValueNodes.StringNode(b as string);
                        break;
                    // A byte target takes only Byte, Char, Boolean and SByte sources. Wider
                    // integers throw rather than being narrowed.
                    case ValueNodes.TypeCodeKind.Byte:
                        switch (sourceKind)
                        {
                            case ValueNodes.TypeCodeKind.Byte:
                                node = new ValueNodes.IntegerValue((int) (byte) b, ValueNodes.ValueKind.Byte);
                                break;
                            case ValueNodes.TypeCodeKind.Char:
                                // Casting the char to byte keeps its low 8 bits in an unchecked
                                // context: char 321 (0x141) becomes 65.
                                node = new ValueNodes.IntegerValue((int) (byte) (char) b, ValueNodes.ValueKind.Byte);
                                break;
                            case ValueNodes.TypeCodeKind.Boolean:
                                // Boolean sources become 1 or 0, the same rule every integer
                                // target below uses.
                                node = new ValueNodes.IntegerValue(((bool) b) ? 1 : 0, ValueNodes.ValueKind.Byte);
                                break;
                            case ValueNodes.TypeCodeKind.SByte:
                                // The sbyte bit pattern is reinterpreted as unsigned, so -1 is
                                // stored as 255.
                                node = new ValueNodes.IntegerValue((int) (byte) (sbyte) b, ValueNodes.ValueKind.Byte);
                                break;
                            default:
                                throw new InvalidCastException();
                        }

                        break;
                    case ValueNodes.TypeCodeKind.SByte:
                        switch (sourceKind)
                        {
                            case ValueNodes.TypeCodeKind.SByte:
                                node = new ValueNodes.IntegerValue((int) (sbyte) b, ValueNodes.ValueKind.SByte);
                                break;
                            case ValueNodes.TypeCodeKind.Char:
                                // A char above 127 wraps into the negative range when unchecked,
                                // so char 200 is stored as -56.
                                node = new ValueNodes.IntegerValue((int) (sbyte) (char) b, ValueNodes.ValueKind.SByte);
                                break;
                            case ValueNodes.TypeCodeKind.Boolean:
                                node = new ValueNodes.IntegerValue(((bool) b) ? 1 : 0, ValueNodes.ValueKind.SByte);
                                break;
                            case ValueNodes.TypeCodeKind.Byte:
                                // Byte 200 reinterpreted as sbyte gives -56.
                                node = new ValueNodes.IntegerValue((int) (sbyte) (byte) b, ValueNodes.ValueKind.SByte);
                                break;
                            default:
                                throw new InvalidCastException();
                        }

                        break;
                    // From 16 bits up, the integer targets accept only their own kind, Char and
                    // Boolean. Smaller integer sources, such as a byte for a UInt16 target, throw
                    // instead of widening.
                    case ValueNodes.TypeCodeKind.UInt16:
                        switch (sourceKind)
                        {
                            case ValueNodes.TypeCodeKind.UInt16:
                                node = new ValueNodes.IntegerValue((int) (ushort) b, ValueNodes.ValueKind.UInt16);
                                break;
                            case ValueNodes.TypeCodeKind.Char:
                                node = new ValueNodes.IntegerValue((int) (char) b, ValueNodes.ValueKind.UInt16);
                                break;
                            case ValueNodes.TypeCodeKind.Boolean:
                                node = new ValueNodes.IntegerValue(((bool) b) ? 1 : 0, ValueNodes.ValueKind.UInt16);
                                break;
                            default:
                                throw new InvalidCastException();
                        }

                        break;
                    case ValueNodes.TypeCodeKind.Int16:
                        switch (sourceKind)
                        {
                            case ValueNodes.TypeCodeKind.Int16:
                                node = new ValueNodes.IntegerValue((int) (short) b, ValueNodes.ValueKind.Int16);
                                break;
                            case ValueNodes.TypeCodeKind.Char:
                                // A char above 32767 wraps when unchecked: char 0xFFFF becomes -1.
                                node = new ValueNodes.IntegerValue((int) (short) (char) b, ValueNodes.ValueKind.Int16);
                                break;
                            case ValueNodes.TypeCodeKind.Boolean:
                                node = new ValueNodes.IntegerValue(((bool) b) ? 1 : 0, ValueNodes.ValueKind.Int16);
                                break;
                            default:
                                throw new InvalidCastException();
                        }

                        break;
                    case ValueNodes.TypeCodeKind.UInt32:
                        switch (sourceKind)
                        {
                            case ValueNodes.TypeCodeKind.UInt32:
                                // UInt32 values go through an IntegerValue constructor that takes
                                // uint, unlike the smaller kinds, which pass int.
                                node = new ValueNodes.IntegerValue((uint) b, ValueNodes.ValueKind.UInt32);
                                break;
                            case ValueNodes.TypeCodeKind.Char:
                                node = new ValueNodes.IntegerValue((uint) (char) b, ValueNodes.ValueKind.UInt32);
                                break;
                            case ValueNodes.TypeCodeKind.Boolean:
                                node = new ValueNodes.IntegerValue(((bool) b) ? 1U : 0U, ValueNodes.ValueKind.UInt32);
                                break;
                            default:
                                throw new InvalidCastException();
                        }

                        break;
                    case ValueNodes.TypeCodeKind.Int32:
                        switch (sourceKind)
                        {
                            case ValueNodes.TypeCodeKind.Int32:
                                node = new ValueNodes.IntegerValue((int) b, ValueNodes.ValueKind.Int32);
                                break;
                            case ValueNodes.TypeCodeKind.Char:
                                node = new ValueNodes.IntegerValue((int) (char) b, ValueNodes.ValueKind.Int32);
                                break;
                            case ValueNodes.TypeCodeKind.Boolean:
                                node = new ValueNodes.IntegerValue(((bool) b) ? 1 : 0, ValueNodes.ValueKind.Int32);
                                break;
                            default:
                                throw new InvalidCastException();
                        }

                        break;
                    // The 64-bit targets switch to Int64Value, because their values do not fit the
                    // int- and uint-based IntegerValue constructors used above.
                    case ValueNodes.TypeCodeKind.UInt64:
                        switch (sourceKind)
                        {
                            case ValueNodes.TypeCodeKind.UInt64:
                                node = new ValueNodes.Int64Value((ulong) b, ValueNodes.ValueKind.UInt64);
                                break;
                            case ValueNodes.TypeCodeKind.Char:
                                node = new ValueNodes.Int64Value((ulong) (char) b, ValueNodes.ValueKind.UInt64);
                                break;
                            case ValueNodes.TypeCodeKind.Boolean:
                                node = new ValueNodes.Int64Value(((bool) b) ? 1UL : 0UL, ValueNodes.ValueKind.UInt64);
                                break;
                            default:
                                throw new InvalidCastException();
                        }

                        break;
                    case ValueNodes.TypeCodeKind.Int64:
                        switch (sourceKind)
                        {
                            case ValueNodes.TypeCodeKind.Int64:
                                node = new ValueNodes.Int64Value((long) b, ValueNodes.ValueKind.Int64);
                                break;
                            case ValueNodes.TypeCodeKind.Char:
                                node = new ValueNodes.Int64Value((long) (char) b, ValueNodes.ValueKind.Int64);
                                break;
                            case ValueNodes.TypeCodeKind.Boolean:
                                node = new ValueNodes.Int64Value(((bool) b) ? 1L : 0L, ValueNodes.ValueKind.Int64);
                                break;
                            default:
                                throw new InvalidCastException();
                        }

                        break;
                    // A Boolean target is the widest accepting branch. Each integer source becomes
                    // true when it is nonzero, and a null value becomes false.
                    case ValueNodes.TypeCodeKind.Boolean:
                        switch (sourceKind)
                        {
                            case ValueNodes.TypeCodeKind.Boolean:
                                node = new ValueNodes.IntegerValue((bool) b);
                                break;
                            case ValueNodes.TypeCodeKind.Null:
                                node = new ValueNodes.IntegerValue(false);
                                break;
                            case ValueNodes.TypeCodeKind.Byte:
                                node = new ValueNodes.IntegerValue((byte) b != 0);
                                break;
                            case ValueNodes.TypeCodeKind.SByte:
                                node = new ValueNodes.IntegerValue((sbyte) b != 0);
                                break;
                            case ValueNodes.TypeCodeKind.UInt16:
                                node = new ValueNodes.IntegerValue((ushort) b != 0);
                                break;
                            case ValueNodes.TypeCodeKind.Int16:
                                node = new ValueNodes.IntegerValue((short) b != 0);
                                break;
                            case ValueNodes.TypeCodeKind.UInt32:
                                node = new ValueNodes.IntegerValue((uint) b != 0U);
                                break;
                            case ValueNodes.TypeCodeKind.Int32:
                                node = new ValueNodes.IntegerValue((int) b != 0);
                                break;
                            case ValueNodes.TypeCodeKind.UInt64:
                                node = new ValueNodes.IntegerValue((ulong) b != 0UL);
                                break;
                            case ValueNodes.TypeCodeKind.Int64:
                                node = new ValueNodes.IntegerValue((long) b != 0L);
                                break;
                            case ValueNodes.TypeCodeKind.Single:
                            case ValueNodes.TypeCodeKind.Double:
                            case ValueNodes.TypeCodeKind.IntPtr:
                            case ValueNodes.TypeCodeKind.UIntPtr:
                            case ValueNodes.TypeCodeKind.String:
                            case ValueNodes.TypeCodeKind.Char:
                            case ValueNodes.TypeCodeKind.ValueType:
                                // Floating, native-integer, string, char and value-type sources
                                // are refused rather than tested against zero.
                                throw new InvalidCastException();
                            default:
                                // A null value always lands in the Null case above, so this
                                // default only sees non-null values and always yields true, for
                                // example for object or reference sources.
                                node = new ValueNodes.IntegerValue(b != null);
                                break;
                        }

                        break;
                    // Native-integer, Single and Double targets each accept only a source of
                    // exactly the same kind, with no widening from other numeric kinds.
                    case ValueNodes.TypeCodeKind.IntPtr:
                        if (sourceKind == ValueNodes.TypeCodeKind.IntPtr)
                        {
                            node = new ValueNodes.NativeIntValue((nint) b);
                        }
                        else
                        {
                            throw new InvalidCastException();
                        }

                        break;
                    case ValueNodes.TypeCodeKind.UIntPtr:
                        if (sourceKind == ValueNodes.TypeCodeKind.UIntPtr)
                        {
                            node = new ValueNodes.NativeIntValue((nuint) b);
                        }
                        else
                        {
                            throw new InvalidCastException();
                        }

                        break;
                    case ValueNodes.TypeCodeKind.Single:
                        if (sourceKind == ValueNodes.TypeCodeKind.Single)
                        {
                            // The float is widened to double, so 0.1f is stored as
                            // 0.10000000149011612 rather than 0.1.
                            node = new ValueNodes.DoubleValue((float) b);
                        }
                        else
                        {
                            throw new InvalidCastException();
                        }

                        break;
                    case ValueNodes.TypeCodeKind.Double:
                        if (sourceKind == ValueNodes.TypeCodeKind.Double)
                        {
                            node = new ValueNodes.DoubleValue((double) b);
                        }
                        else
                        {
                            throw new InvalidCastException();
                        }

                        break;
                    case ValueNodes.TypeCodeKind.Object:
                        // Only a Char source is wrapped directly in an EqualityDispatch. Every
                        // other source, null included, is handed to ProfileHolder.Invoke.
                        if (sourceKind == ValueNodes.TypeCodeKind.Char)
                        {
                            node = new ValueNodes.EqualityDispatch(b);
                        }
                        else
                        {
                            node = ProfileHolder.Invoke(b, ProfileHolder.Instance);
                        }

                        break;
                    case ValueNodes.TypeCodeKind.ValueType:
                    case ValueNodes.TypeCodeKind.Reference:
                        node = ProfileHolder.Invoke(b, ProfileHolder.Instance);
                        break;
                }

                // The wrap is applied after the switch, so it covers every branch. node is still
                // null here if c matched no case or if ProfileHolder.Invoke gave null, and that
                // null is then wrapped.
                if (ConstantTokens.Invoke(a, ConstantTokens.Slot8))
                {
                    node = new ValueNodes.TypedNode(node, TypeTokens.Invoke(a, TypeTokens.Slot7));
                }

                return node;
            }

            /// <summary>
            /// Tries to turn an object into a ValueBase through a chain of helper calls, and falls
            /// back to an EqualityDispatch over the object itself whenever a step does not apply.
            /// </summary>
            private static ValueNodes.ValueNode FromObject(object a)
            {
                // The chain is tried only for a non-null object whose type token passes the Slot13
                // check. A null object goes straight to the fallback.
                if (a != null && ConstantTokens.Invoke(TypeTokens.Invoke(a, TypeTokens.Slot10), ConstantTokens.Slot13))
                {
                    // The Type from TryTokens.Invoke is passed both to ContextHolder.Invoke, to
                    // get c, and to YuvConverter.Invoke together with c, so each later step
                    // depends on it.
                    Type b = TryTokens.Invoke(TypeTokens.Invoke(a, TypeTokens.Slot10), TryTokens.Slot1);
                    object c = ContextHolder.Invoke(a, b, ContextHolder.Instance);
                    ValueNodes.ValueNode e = AsReference(YuvConverter.Invoke(b, c, YuvConverter.Primary));
                    if (e != null)
                    {
                        // e already holds the ValueBase returned by AsReference, so this cast
                        // cannot turn a non-null e into null.
                        return e as ValueNodes.ValueBase;
                    }
                }

                // Reached for a null object, a failed Slot13 check, or a conversion that
                // AsReference could not turn into a ValueBase. Each of these keeps the raw object.
                return new ValueNodes.EqualityDispatch(a);
            }

            /// <summary>
            /// Returns a when it already is a ValueBase. Otherwise, when the Slot14 check passes,
            /// it takes the result of WaveformPlayer.Invoke on a and tries the cast again. The
            /// result is null when neither gives a ValueBase.
            /// </summary>
            private static ValueNodes.ValueBase AsReference(ValueNodes.ValueNode a)
            {
                ValueNodes.ValueBase b = a as ValueNodes.ValueBase;
                if (b == null && ConstantTokens.Invoke(a, ConstantTokens.Slot14))
                {
                    b = WaveformPlayer.Invoke(a, WaveformPlayer.Primary) as ValueNodes.ValueBase;
                }

                return b;
            }
        }

        private partial class EqualityDispatch : ValueNodes.ValueNode
        {
            /// <summary>
            /// The wrapped object, which may be null, and which ToString formats.
            /// </summary>
            public object Value;

            /// <summary>
            /// Stays null unless the two-argument constructor or Replace from another
            /// EqualityDispatch sets it.
            /// </summary>
            public Type ValueType;

            /// <summary>
            /// Chains to the single-object constructor with a null value, so the node starts with
            /// both Value and ValueType null.
            /// </summary>
            public EqualityDispatch() : this((object) null)
            {
                MarkupRenderer.Invoke(MarkupRenderer.Secondary);
                MarkupRenderer.Invoke(MarkupRenderer.Tertiary);
            }

            /// <summary>
            /// Copying both fields keeps the pair consistent when the source is another
            /// EqualityDispatch.
            /// </summary>
            internal override void Replace(ValueNodes.ValueNode a)
            {
                if (a is ValueNodes.EqualityDispatch)
                {
                    Value = ((ValueNodes.EqualityDispatch) a).Value;
                    ValueType = ((ValueNodes.EqualityDispatch) a).ValueType;
                    // The early return keeps the WaveformPlayer path below from overwriting the
                    // Value that was just copied.
                    return;
                }

                // For any other node only Value changes, and ValueType keeps whatever it held
                // before.
                Value = WaveformPlayer.Invoke(a, WaveformPlayer.Primary);
            }

            internal override void Attach(ValueNodes.ValueNode a)
            {
                // Attaching hands both this node and a to NoiseGenerator.Invoke with Primary, and
                // this method adds no logic of its own.
                NoiseGenerator.Invoke(this, a, NoiseGenerator.Primary);
            }

            /// <summary>
            /// Each EqualityDispatch starts with ValueFlags.None, and every constructor runs the
            /// same two MarkupRenderer calls before it sets its fields.
            /// </summary>
            public EqualityDispatch(object a) : base(ValueNodes.ValueFlags.None)
            {
                MarkupRenderer.Invoke(MarkupRenderer.Secondary);
                MarkupRenderer.Invoke(MarkupRenderer.Tertiary);
                Value = a;
                ValueType = null;
            }

            /// <summary>
            /// Unlike the single-object constructor, this one records a caller-supplied Type
            /// alongside the value.
            /// </summary>
            public EqualityDispatch(object a, Type b) : base(ValueNodes.ValueFlags.None)
            {
                MarkupRenderer.Invoke(MarkupRenderer.Secondary);
                MarkupRenderer.Invoke(MarkupRenderer.Tertiary);
                Value = a;
                ValueType = b;
            }

            public override string ToString()
            {
                if (Value != null)
                {
                    // Non-null values are formatted through WidgetFactory.Invoke rather than their
                    // own ToString.
                    return WidgetFactory.Invoke(Value, WidgetFactory.Primary);
                }

                // Enum ToString returns the member name, so a null Value prints as "Null".
                return ValueNodes.ErrorCode.Null.ToString();
            }
        }
    }
}
