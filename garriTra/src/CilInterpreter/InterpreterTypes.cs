/*
 * Implements comparisons for the 32-bit integer stack value and most of the 64-bit integer stack
 * value used by the interpreter. Each IntegerValue comparison first lets ChannelSelector swap a
 * reference operand through SelfHolder95. It then compares directly against another Int32 value,
 * hands a native-int operand to SharedInstanceHolder11, or throws InvalidInstructionException for
 * anything else. LongValue keeps its number in Payload with a ValueKind2 tag, Kind4, which decides
 * how IsZero reads the payload and how ConvertTo(Type) boxes it. ConvertTo(ValueKind2) narrows
 * into IntegerValue results, while ConvertTo(Type) and ConvertToType produce boxed CLR values by
 * matching the target type against primitive types in a fixed order.
 */
using System;

namespace CilInterpreter {
  internal partial class InterpreterTypes
  {
    private partial class IntegerValue : TypeDescriptor
    {
      /// <summary>
      /// For an Int32 operand both sides are read through the unsigned view, so 0xFFFFFFFF (-1
      /// signed) is greater than 1. A native-int operand is passed to SharedInstanceHolder11 with
      /// the operand first, this second, and Instance06 as the last argument.
      /// </summary>
      public override bool IsGreaterThan(StackValue other)
      {
        // When ChannelSelector reports the operand as a reference, it is replaced through
        // SelfHolder95 before any kind test, so both branches below see the replaced value.
        if (ChannelSelector.Invoke(other, ChannelSelector.IsReference))
          other = SelfHolder95.Invoke(other, SelfHolder95.Slot1);
        if (ChannelSelector.Invoke(other, ChannelSelector.IsInt32))
          return this.Range.AsUInt > ((IntegerValue) other).Range.AsUInt;
        if (ChannelSelector.Invoke(other, ChannelSelector.IsNativeInt))
          return SharedInstanceHolder11.Invoke((NativeIntValue) other, this, SharedInstanceHolder11.Instance06);
        // An operand matching neither Int32 nor native int after replacement is rejected here.
        throw new InvalidInstructionException();
      }

      /// <summary>
      /// For an Int32 operand the signed views are compared, so -1 &lt;= 1 is true. A native-int
      /// operand goes to SharedInstanceHolder11 with Instance07.
      /// </summary>
      public override bool IsLessOrEqual(StackValue other)
      {
        if (ChannelSelector.Invoke(other, ChannelSelector.IsReference))
          other = SelfHolder95.Invoke(other, SelfHolder95.Slot1);
        if (ChannelSelector.Invoke(other, ChannelSelector.IsInt32))
          return this.Range.AsInt <= ((IntegerValue) other).Range.AsInt;
        if (ChannelSelector.Invoke(other, ChannelSelector.IsNativeInt))
          return SharedInstanceHolder11.Invoke((NativeIntValue) other, this, SharedInstanceHolder11.Instance07);
        throw new InvalidInstructionException();
      }

      /// <summary>
      /// Same three-way dispatch as IsGreaterThan: the Int32 case reads the unsigned views, and a
      /// native-int operand goes to SharedInstanceHolder11 with Instance08.
      /// </summary>
      public override bool IsGreaterOrEqual(StackValue other)
      {
        if (ChannelSelector.Invoke(other, ChannelSelector.IsReference))
          other = SelfHolder95.Invoke(other, SelfHolder95.Slot1);
        if (ChannelSelector.Invoke(other, ChannelSelector.IsInt32))
          return this.Range.AsUInt <= ((IntegerValue) other).Range.AsUInt;
        if (ChannelSelector.Invoke(other, ChannelSelector.IsNativeInt))
          return SharedInstanceHolder11.Invoke((NativeIntValue) other, this, SharedInstanceHolder11.Instance08);
        throw new InvalidInstructionException();
      }

      public override bool IsIdentical(StackValue other)
      {
        if (ChannelSelector.Invoke(other, ChannelSelector.IsReference))
          other = SelfHolder95.Invoke(other, SelfHolder95.Slot1);
        // Signed views here, unlike IsDifferent below, which uses the unsigned ones.
        if (ChannelSelector.Invoke(other, ChannelSelector.IsInt32))
          return this.Range.AsInt < ((IntegerValue) other).Range.AsInt;
        // Each comparison method passes its own SharedInstanceHolder11 selector, Instance06
        // through Instance10, so the native-int calls differ only in that last argument.
        if (ChannelSelector.Invoke(other, ChannelSelector.IsNativeInt))
          return SharedInstanceHolder11.Invoke((NativeIntValue) other, this, SharedInstanceHolder11.Instance09);
        throw new InvalidInstructionException();
      }

      /// <summary>
      /// Int32 operands are read through the unsigned views; native-int operands go to
      /// SharedInstanceHolder11 with Instance10.
      /// </summary>
      public override bool IsDifferent(StackValue other)
      {
        if (ChannelSelector.Invoke(other, ChannelSelector.IsReference))
          other = SelfHolder95.Invoke(other, SelfHolder95.Slot1);
        if (ChannelSelector.Invoke(other, ChannelSelector.IsInt32))
          return this.Range.AsUInt < ((IntegerValue) other).Range.AsUInt;
        if (ChannelSelector.Invoke(other, ChannelSelector.IsNativeInt))
          return SharedInstanceHolder11.Invoke((NativeIntValue) other, this, SharedInstanceHolder11.Instance10);
        throw new InvalidInstructionException();
      }

      /// <summary>
      /// A static constructor runs once, before the first instance is created or any static member
      /// is used, so this Canvas2 call with Crimson happens before any IntegerValue comparison can
      /// run.
      /// </summary>
      static IntegerValue()
      {
        Canvas2.Invoke(Canvas2.Crimson);
      }
    }

    private partial class LongValue : TypeDescriptor
    {
      /// <summary>
      /// Read through typed views (AsLong, AsULong, AsInt, AsUInt, AsShort, AsUShort, AsByte,
      /// AsSByte); Kind4 chooses which view IsZero and the object-target boxing in ConvertTo(Type)
      /// use.
      /// </summary>
      public IntegerPayload Payload;
      /// <summary>
      /// Kept apart from the inherited Kind, which the non-copy constructors set to
      /// StackKind.Int64; Kind4 records the finer integer kind the value is tagged with.
      /// </summary>
      public ValueKind2 Kind4;

      internal override void MergeFrom(StackValue source)
      {
        // The casts throw InvalidCastException for a source that is not a LongValue. Only Payload
        // and Kind4 are copied; Kind is left as it was.
        this.Payload = ((LongValue) source).Payload;
        this.Kind4 = ((LongValue) source).Kind4;
      }

      /// <summary>
      /// Unlike MergeFrom, which copies the fields itself, storing is handed to ProfileStore with
      /// this as the first argument and source as the second.
      /// </summary>
      internal override void StoreFrom(StackValue source)
      {
        ProfileStore.Invoke(this, source, ProfileStore.Alpha);
      }

      /// <summary>
      /// Every constructor makes the same two Canvas2 calls, Azure then Amber, before it sets any
      /// field.
      /// </summary>
      public LongValue(long value)
      {
        Canvas2.Invoke(Canvas2.Azure);
        Canvas2.Invoke(Canvas2.Amber);
        this.Kind = StackKind.Int64;
        this.Payload.AsLong = value;
        this.Kind4 = ValueKind2.Int64;
      }

      /// <summary>
      /// Kind is taken from the source instead of being set to Int64, unlike the other
      /// constructors.
      /// </summary>
      public LongValue(LongValue source)
      {
        Canvas2.Invoke(Canvas2.Azure);
        Canvas2.Invoke(Canvas2.Amber);
        this.Kind = source.Kind;
        this.Payload.AsLong = source.Payload.AsLong;
        this.Kind4 = source.Kind4;
      }

      /// <summary>
      /// Goes through the copy constructor, so the clone keeps this value's Kind and Kind4 but is a
      /// separate instance.
      /// </summary>
      public override TypeDescriptor CloneValue() => (TypeDescriptor) new LongValue(this);

      /// <summary>
      /// Kind4 comes from the caller; IsZero and ConvertTo(Type) later pick the payload view by it.
      /// </summary>
      public LongValue(long value, ValueKind2 kind)
      {
        Canvas2.Invoke(Canvas2.Azure);
        Canvas2.Invoke(Canvas2.Amber);
        this.Kind = StackKind.Int64;
        this.Payload.AsLong = value;
        this.Kind4 = kind;
      }

      /// <summary>
      /// Kind4 UInt64 makes IsZero test the unsigned view and makes ConvertTo(Type) box a ulong for
      /// an object target.
      /// </summary>
      public LongValue(ulong value)
      {
        Canvas2.Invoke(Canvas2.Azure);
        Canvas2.Invoke(Canvas2.Amber);
        this.Kind = StackKind.Int64;
        this.Payload.AsULong = value;
        this.Kind4 = ValueKind2.UInt64;
      }

      /// <summary>
      /// Stores through the unsigned view but takes the caller's kind; with kind Int64, IsZero
      /// would then read the signed view instead.
      /// </summary>
      public LongValue(ulong value, ValueKind2 kind)
      {
        Canvas2.Invoke(Canvas2.Azure);
        Canvas2.Invoke(Canvas2.Amber);
        this.Kind = StackKind.Int64;
        this.Payload.AsULong = value;
        this.Kind4 = kind;
      }

      public override bool IsZero()
      {
        // Only Kind4 Int64 tests the signed view; every other Kind4 tests the unsigned 64-bit
        // view.
        return this.Kind4 != ValueKind2.Int64 ? this.Payload.AsULong == 0UL : this.Payload.AsLong == 0L;
      }

      public override bool IsNotDefined()
      {
        // True exactly when the IsZeroCheck channel reports false for this value.
        return !ChannelSelector.Invoke(this, ChannelSelector.IsZeroCheck);
      }

      /// <summary>
      /// Each narrowing case builds a new IntegerValue through the matching As helper. For example,
      /// Byte gives AsByte's zero-extended result, so a low byte of 255 comes back as 255.
      /// </summary>
      public override StackValue ConvertTo(ValueKind2 targetKind)
      {
        switch (targetKind)
        {
          // Int64 and UInt64 results come back without the cast the narrower kinds use.
          case ValueKind2.Int64:
            return this.AsInt64();
          case ValueKind2.UInt64:
            return this.AsUInt64();
          case ValueKind2.Boolean:
            return (StackValue) this.AsBoolean();
          case ValueKind2.Char:
            return (StackValue) this.ToCharValue();
          case ValueKind2.SByte:
            return (StackValue) this.AsSByte();
          case ValueKind2.Byte:
            return (StackValue) this.AsByte();
          case ValueKind2.Int16:
            return (StackValue) this.AsInt16();
          case ValueKind2.UInt16:
            return (StackValue) this.AsUInt16();
          case ValueKind2.Int32:
            return (StackValue) this.AsInt32();
          case ValueKind2.UInt32:
            return (StackValue) this.AsUInt32();
          case ValueKind2.RuntimeValue:
            // RuntimeValue gets a new LongValue, so the caller never shares this instance.
            return this.CloneValue();
          default:
            // Any kind not listed, including floating kinds, throws with the InvalidConversion
            // name as the message.
            throw new Exception(ArithmeticErrorKind.InvalidConversion.ToString());
        }
      }

      /// <summary>
      /// Checks run in a fixed order: enum replacement, object target, each listed primitive, then
      /// the RequiresFieldValue channel. The first match wins, and a type matching none of them
      /// throws InvalidInstructionException.
      /// </summary>
      internal override object ConvertTo(Type targetType)
      {
        // An enum target is first replaced through SingletonCatalog, so the checks below compare
        // against that type.
        if (StateHolder107.Invoke(targetType, null, StateHolder107.SharedInstance276) && ChannelSelector.Invoke(targetType, ChannelSelector.IsEnumType))
          targetType = SingletonCatalog.Invoke(targetType, SingletonCatalog.Kappa);
        // A null or object target boxes according to Kind4; an unlisted Kind4 falls back to the
        // long view.
        if (StateHolder107.Invoke(targetType, null, StateHolder107.SharedInstance277) || StateHolder107.Invoke(targetType, TypeResolver.Invoke(typeof (object).TypeHandle, TypeResolver.Instance), StateHolder107.SharedInstance277))
        {
          switch (this.Kind4)
          {
            case ValueKind2.Int64:
              return (object) this.Payload.AsLong;
            case ValueKind2.UInt64:
              return (object) this.Payload.AsULong;
            case ValueKind2.Boolean:
              // This Boolean case boxes the IsEmptyCheck channel result, whereas an explicit bool
              // target type further down boxes the negated IsZeroCheck result.
              return (object) ChannelSelector.Invoke(this, ChannelSelector.IsEmptyCheck);
            case ValueKind2.SByte:
              return (object) this.Payload.AsSByte;
            case ValueKind2.Int16:
              return (object) this.Payload.AsShort;
            case ValueKind2.Int32:
              return (object) this.Payload.AsInt;
            case ValueKind2.Byte:
              return (object) this.Payload.AsByte;
            case ValueKind2.UInt16:
              return (object) this.Payload.AsUShort;
            case ValueKind2.UInt32:
              return (object) this.Payload.AsUInt;
            case ValueKind2.Char:
              // The cast keeps the low 16 bits: 0x10041 becomes 'A' (0x41).
              return (object) (char) this.Payload.AsInt;
            default:
              return (object) this.Payload.AsLong;
          }
        }
        else if (StateHolder107.Invoke(targetType, TypeResolver.Invoke(typeof (int).TypeHandle, TypeResolver.Instance), StateHolder107.SharedInstance277))
          return (object) this.Payload.AsInt;
        else if (StateHolder107.Invoke(targetType, TypeResolver.Invoke(typeof (uint).TypeHandle, TypeResolver.Instance), StateHolder107.SharedInstance277))
          return (object) this.Payload.AsUInt;
        else if (StateHolder107.Invoke(targetType, TypeResolver.Invoke(typeof (short).TypeHandle, TypeResolver.Instance), StateHolder107.SharedInstance277))
          return (object) this.Payload.AsShort;
        else if (StateHolder107.Invoke(targetType, TypeResolver.Invoke(typeof (ushort).TypeHandle, TypeResolver.Instance), StateHolder107.SharedInstance277))
          return (object) this.Payload.AsUShort;
        else if (StateHolder107.Invoke(targetType, TypeResolver.Invoke(typeof (byte).TypeHandle, TypeResolver.Instance), StateHolder107.SharedInstance277))
          return (object) this.Payload.AsByte;
        else if (StateHolder107.Invoke(targetType, TypeResolver.Invoke(typeof (sbyte).TypeHandle, TypeResolver.Instance), StateHolder107.SharedInstance277))
          return (object) this.Payload.AsSByte;
        else if (StateHolder107.Invoke(targetType, TypeResolver.Invoke(typeof (bool).TypeHandle, TypeResolver.Instance), StateHolder107.SharedInstance277))
          return (object) !ChannelSelector.Invoke(this, ChannelSelector.IsZeroCheck);
        else if (StateHolder107.Invoke(targetType, TypeResolver.Invoke(typeof (long).TypeHandle, TypeResolver.Instance), StateHolder107.SharedInstance277))
          return (object) this.Payload.AsLong;
        else if (StateHolder107.Invoke(targetType, TypeResolver.Invoke(typeof (ulong).TypeHandle, TypeResolver.Instance), StateHolder107.SharedInstance277))
          return (object) this.Payload.AsULong;
        else if (StateHolder107.Invoke(targetType, TypeResolver.Invoke(typeof (char).TypeHandle, TypeResolver.Instance), StateHolder107.SharedInstance277))
          return (object) (char) this.Payload.AsLong;
        else if (ChannelSelector.Invoke(targetType, ChannelSelector.RequiresFieldValue))
          return FieldValueGetter.Invoke(this, targetType, FieldValueGetter.Instance05);
        else
          throw new InvalidInstructionException();
      }

      /// <summary>
      /// The primitive checks follow the same order as in ConvertTo(Type), but each match calls a
      /// converter with the target type and the payload view named by the SortOrder result. For
      /// example, when that result is int, the value goes in through AsInt.
      /// </summary>
      internal object ConvertToType(Type targetType)
      {
        // Dispatch uses underlyingType, but every converter is handed the original targetType.
        Type underlyingType = SortOrder.Invoke(targetType, SortOrder.Descending);
        if (StateHolder107.Invoke(underlyingType, TypeResolver.Invoke(typeof (int).TypeHandle, TypeResolver.Instance), StateHolder107.SharedInstance277))
          return (object) PersimmonHolder.Invoke(targetType, this.Payload.AsInt, PersimmonHolder.Primary);
        if (StateHolder107.Invoke(underlyingType, TypeResolver.Invoke(typeof (uint).TypeHandle, TypeResolver.Instance), StateHolder107.SharedInstance277))
          return (object) StateHolder007.Invoke(targetType, this.Payload.AsUInt, StateHolder007.SharedInstance009);
        if (StateHolder107.Invoke(underlyingType, TypeResolver.Invoke(typeof (short).TypeHandle, TypeResolver.Instance), StateHolder107.SharedInstance277))
          return (object) SassafrasHolder.Invoke(targetType, this.Payload.AsShort, SassafrasHolder.Primary);
        if (StateHolder107.Invoke(underlyingType, TypeResolver.Invoke(typeof (ushort).TypeHandle, TypeResolver.Instance), StateHolder107.SharedInstance277))
          return (object) SharedSlot031.Invoke(targetType, this.Payload.AsUShort, SharedSlot031.Instance);
        if (StateHolder107.Invoke(underlyingType, TypeResolver.Invoke(typeof (byte).TypeHandle, TypeResolver.Instance), StateHolder107.SharedInstance277))
          return (object) ByteEnumConverter.Invoke(targetType, this.Payload.AsByte, ByteEnumConverter.Instance);
        if (StateHolder107.Invoke(underlyingType, TypeResolver.Invoke(typeof (sbyte).TypeHandle, TypeResolver.Instance), StateHolder107.SharedInstance277))
          return (object) SByteEnumConverter.Invoke(targetType, this.Payload.AsSByte, SByteEnumConverter.Instance);
        if (StateHolder107.Invoke(underlyingType, TypeResolver.Invoke(typeof (long).TypeHandle, TypeResolver.Instance), StateHolder107.SharedInstance277))
          return (object) ScopeHolder.Invoke(targetType, this.Payload.AsLong, ScopeHolder.Instance);
        if (StateHolder107.Invoke(underlyingType, TypeResolver.Invoke(typeof (ulong).TypeHandle, TypeResolver.Instance), StateHolder107.SharedInstance277))
          return (object) InstanceHolder101.Invoke(targetType, this.Payload.AsULong, InstanceHolder101.Instance1);
        // A char underlying type goes through the ushort converter with the low 16 bits, e.g. 65
        // stays 65; any other unmatched type uses the long converter.
        return StateHolder107.Invoke(underlyingType, TypeResolver.Invoke(typeof (char).TypeHandle, TypeResolver.Instance), StateHolder107.SharedInstance277) ? (object) SharedSlot031.Invoke(targetType, (ushort) this.Payload.AsInt, SharedSlot031.Instance) : (object) ScopeHolder.Invoke(targetType, this.Payload.AsLong, ScopeHolder.Instance);
      }

      public override IntegerValue AsBoolean()
      {
        // Any nonzero value, negative ones included, becomes 1; zero becomes 0.
        return new IntegerValue(ChannelSelector.Invoke(this, ChannelSelector.IsZeroCheck) ? 0 : 1);
      }

      /// <summary>
      /// Delegates to the IsEmptyCheck channel, the same one ConvertTo(Type) boxes for a Boolean
      /// Kind4 with an object target.
      /// </summary>
      internal override bool IsEmpty()
      {
        return ChannelSelector.Invoke(this, ChannelSelector.IsEmptyCheck);
      }

      /// <summary>
      /// The ushort view is widened to int, so 0xFFFF becomes 65535 rather than -1, and the result
      /// is tagged Char.
      /// </summary>
      public IntegerValue ToCharValue()
      {
        return new IntegerValue((int) this.Payload.AsUShort, ValueKind2.Char);
      }

      public override IntegerValue AsSByte()
      {
        // The int cast sign-extends: an sbyte of -1 stays -1.
        return new IntegerValue((int) this.Payload.AsSByte, ValueKind2.SByte);
      }

      public override IntegerValue AsByte()
      {
        // The uint cast zero-extends: a byte of 255 stays 255.
        return new IntegerValue((uint) this.Payload.AsByte, ValueKind2.Byte);
      }
    }
  }
}
