/*
 * Defines the interpreter's stack values that refer to a storage location: an argument slot of an
 * executing frame, an array element, or a reflected field on an instance. It also adds the
 * comparison overrides of FloatValue, two exception types, and a pair of an opcode and an optional
 * operand. The three reference kinds follow one pattern. MergeFrom retargets the reference when
 * given another reference of the same kind and otherwise hands the value to ProfileStore. SetValue
 * writes into the referenced location, and Clone produces a StackValue from the location's current
 * contents. IsEqualTo compares locations rather than stored values.
 */
using System;
using System.Reflection;

namespace CilInterpreter
{
	internal partial class InterpreterTypes
	{
		private partial class FloatValue : TypeDescriptor
		{
			/// <summary>
			/// Each comparison here takes the same path. An operand that ChannelSelector reports as
			/// a reference is first replaced by the result of SelfHolder95 with Slot1. After that
			/// it must report as a float, or InvalidInstructionException is thrown, so no other
			/// kind of operand is coerced.
			/// </summary>
			public override bool IsLessThan(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReferenceCall))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsFloatCall))
				{
					return Value > ((FloatValue)a).Value;
				}
				throw new InterpreterTypes.InvalidInstructionException();
			}

			public override bool IsGreaterThan(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReferenceCall))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsFloatCall))
				{
					return Value > ((FloatValue)a).Value;
				}
				throw new InterpreterTypes.InvalidInstructionException();
			}

			public override bool IsLessOrEqual(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReferenceCall))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsFloatCall))
				{
					return Value <= ((FloatValue)a).Value;
				}
				throw new InterpreterTypes.InvalidInstructionException();
			}

			public override bool IsGreaterOrEqual(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReferenceCall))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsFloatCall))
				{
					return Value <= ((FloatValue)a).Value;
				}
				throw new InterpreterTypes.InvalidInstructionException();
			}

			public override bool IsIdentical(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReferenceCall))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsFloatCall))
				{
					return Value < ((FloatValue)a).Value;
				}
				throw new InterpreterTypes.InvalidInstructionException();
			}

			public override bool IsDifferent(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReferenceCall))
				{
					a = SelfHolder95.Invoke(a, SelfHolder95.Slot1);
				}
				if (ChannelSelector.Invoke(a, ChannelSelector.IsFloatCall))
				{
					return Value < ((FloatValue)a).Value;
				}
				throw new InterpreterTypes.InvalidInstructionException();
			}
		}

		/// <summary>
		/// Carries only a message; nothing in this code throws it.
		/// </summary>
		private class InvalidReferenceException : Exception
		{
			public InvalidReferenceException(string a)
				: base(a)
			{
			}
		}

		/// <summary>
		/// The parameterless form is what the FloatValue comparisons throw when given a non-float
		/// operand.
		/// </summary>
		private class InvalidInstructionException : Exception
		{
			public InvalidInstructionException()
			{
			}

			public InvalidInstructionException(string a)
				: base(a)
			{
			}
		}

		/// <summary>
		/// Pairs an opcode with an optional operand object; a new instance starts as Nop with no
		/// Target.
		/// </summary>
		internal class IExecutionContext
		{
			internal OpCode Kind;

			internal object Target;

			/// <summary>
			/// Without a Target the result is just the opcode's text. With one, the opcode's text,
			/// a string built from a character and the Target's text are combined through
			/// CollisionDetector.
			/// </summary>
			public override string ToString()
			{
				object a = Kind;
				if (Target != null)
				{
					string c = BuilderToString.Invoke(a, BuilderToString.ToStringCall);
					char b = 'H';
					return CollisionDetector.Invoke(c, InstanceHolder81.Invoke(ref b, InstanceHolder81.Instance01), BuilderToString.Invoke(Target, BuilderToString.ToStringCall), CollisionDetector.Primary);
				}
				return BuilderToString.Invoke(a, BuilderToString.ToStringCall);
			}

			public IExecutionContext()
			{
				Kind = OpCode.Nop;
			}
		}

		/// <summary>
		/// IsValueType and IsReference both answer true for every subclass. All three subclasses
		/// defined here throw NotSupportedException from GetAddress.
		/// </summary>
		internal abstract class IndirectReference : StackValue
		{
			internal abstract nint GetAddress();

			internal abstract void SetValue(StackValue p0);

			public IndirectReference()
			{
			}

			internal override bool IsValueType()
			{
				return true;
			}

			internal override bool IsReference()
			{
				return true;
			}
		}

		internal class ArgumentAddress : IndirectReference
		{
			/// <summary>
			/// SlotIndex indexes both Frame.Arguments.arguments and Frame.UnboxedItems, so it must
			/// be valid for both arrays of the same frame.
			/// </summary>
			private InstructionExecutor Frame;

			internal int SlotIndex;

			public ArgumentAddress(int a, InstructionExecutor b)
			{
				Frame = b;
				SlotIndex = a;
				Kind = StackValueKind.Reference;
			}

			/// <summary>
			/// Given another ArgumentAddress, this reference is only retargeted to that frame and
			/// slot, and no value is written.
			/// </summary>
			internal override void MergeFrom(StackValue a)
			{
				if (a is ArgumentAddress)
				{
					Frame = ((ArgumentAddress)a).Frame;
					SlotIndex = ((ArgumentAddress)a).SlotIndex;
					return;
				}
				ArgumentSlot b = Frame.Arguments.arguments[SlotIndex];
				// When the incoming value is itself an indirect reference and the slot's flags
				// intersect this mask, the value obtained from that reference is stored instead of
				// the reference object.
				if (a is IndirectReference && ((byte)b.slot & 226) > 0)
				{
					StackValue c = SelfHolder95.Invoke(a as IndirectReference, SelfHolder95.Slot1);
					ProfileStore.Invoke(this, c, ProfileStore.StoreCall);
					return;
				}
				ProfileStore.Invoke(this, a, ProfileStore.StoreCall);
			}

			internal override void StoreFrom(StackValue a)
			{
				ProfileStore.Invoke(this, a, ProfileStore.StoreCall);
			}

			internal override nint GetAddress()
			{
				throw new NotSupportedException();
			}

			/// <summary>
			/// Replaces whatever StackValue the slot held; the incoming value is stored as given.
			/// </summary>
			internal override void SetValue(StackValue a)
			{
				Frame.UnboxedItems[SlotIndex] = a;
			}

			internal override object ConvertTo(Type a)
			{
				// An empty slot converts to null for any requested type, without reaching
				// FieldValueGetter.
				if (Frame.UnboxedItems[SlotIndex] == null)
				{
					return null;
				}
				return FieldValueGetter.Invoke(SelfHolder95.Invoke(this, SelfHolder95.Slot1), a, FieldValueGetter.Instance03);
			}

			internal override StackValue Clone()
			{
				// An empty slot clones to an ObjectValue wrapping null, so callers always receive
				// a StackValue and never a null.
				if (Frame.UnboxedItems[SlotIndex] == null)
				{
					return new ObjectValue(null);
				}
				return SelfHolder95.Invoke(Frame.UnboxedItems[SlotIndex], SelfHolder95.Slot1);
			}

			internal override bool IsBoxed()
			{
				return ChannelSelector.Invoke(SelfHolder95.Invoke(this, SelfHolder95.Slot1), ChannelSelector.IsBoxedCall);
			}

			/// <summary>
			/// Only SlotIndex is compared, not Frame. For example, references to slot 2 in two
			/// different frames compare equal, while slots 1 and 2 of the same frame do not.
			/// </summary>
			internal override bool IsEqualTo(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReferenceCall))
				{
					if (a is ArgumentAddress)
					{
						if (((ArgumentAddress)a).SlotIndex == SlotIndex)
						{
							return true;
						}
						return false;
					}
					return false;
				}
				return false;
			}

			internal override bool IsSameAs(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReferenceCall))
				{
					if (a is ArgumentAddress)
					{
						return ((ArgumentAddress)a).SlotIndex != SlotIndex;
					}
					return true;
				}
				return true;
			}

			internal override bool IsEmpty()
			{
				return ChannelSelector.Invoke(SelfHolder95.Invoke(this, SelfHolder95.Slot1), ChannelSelector.IsEmptyCall);
			}
		}

		internal class ArrayValue : IndirectReference
		{
			/// <summary>
			/// The array is held by reference, so writes through this value land in the caller's
			/// array object.
			/// </summary>
			private System.Array Array;

			internal int ElementIndex;

			public ArrayValue(int a, System.Array b)
			{
				Array = b;
				ElementIndex = a;
				Kind = StackValueKind.Reference;
			}

			internal override nint GetAddress()
			{
				throw new NotSupportedException();
			}

			internal override void MergeFrom(StackValue a)
			{
				if (a is ArrayValue)
				{
					Array = ((ArrayValue)a).Array;
					ElementIndex = ((ArrayValue)a).ElementIndex;
					return;
				}
				ProfileStore.Invoke(this, a, ProfileStore.StoreCall);
			}

			internal override void StoreFrom(StackValue a)
			{
				ProfileStore.Invoke(this, a, ProfileStore.StoreCall);
			}

			internal override void SetValue(StackValue a)
			{
				// The stack value is first converted to a plain object through FieldValueGetter,
				// with no target type, and then stored at ElementIndex through StaticHolder099.
				StaticHolder099.Invoke(Array, FieldValueGetter.Invoke(a, null, FieldValueGetter.Instance03), ElementIndex, StaticHolder099.Instance01);
			}

			internal override object ConvertTo(Type a)
			{
				return FieldValueGetter.Invoke(SelfHolder95.Invoke(this, SelfHolder95.Slot1), a, FieldValueGetter.Instance03);
			}

			internal override StackValue Clone()
			{
				// Reads the element at ElementIndex as it is at call time and passes it, together
				// with a value derived from the array's runtime type, to RibbonHost.
				return RibbonHost.Invoke(SingletonCatalog.Invoke(RegistryHolder.Invoke(Array, RegistryHolder.GetTypeCall), SingletonCatalog.Kappa), InstanceHolder252.Invoke(Array, ElementIndex, InstanceHolder252.Instance1), RibbonHost.Instance);
			}

			internal override bool IsBoxed()
			{
				return ChannelSelector.Invoke(SelfHolder95.Invoke(this, SelfHolder95.Slot1), ChannelSelector.IsBoxedCall);
			}

			internal override bool IsEqualTo(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReferenceCall))
				{
					if (a is ArrayValue)
					{
						ArrayValue b = (ArrayValue)a;
						// Both the index and the array instance must match. The array check is
						// reference identity, so two distinct arrays with equal contents at index
						// 3 compare unequal.
						if (b.ElementIndex != ElementIndex)
						{
							return false;
						}
						if (b.Array != Array)
						{
							return false;
						}
						return true;
					}
					return false;
				}
				return false;
			}

			internal override bool IsSameAs(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReferenceCall))
				{
					if (a is ArrayValue)
					{
						ArrayValue b = (ArrayValue)a;
						if (b.ElementIndex != ElementIndex)
						{
							return true;
						}
						if (b.Array != Array)
						{
							return true;
						}
						return false;
					}
					return true;
				}
				return true;
			}

			internal override bool IsEmpty()
			{
				return ChannelSelector.Invoke(SelfHolder95.Invoke(this, SelfHolder95.Slot1), ChannelSelector.IsEmptyCall);
			}
		}

		internal partial class FieldAccessor : IndirectReference
		{
			/// <summary>
			/// The field to read or write through reflection; it is swapped, together with
			/// Instance, by MergeFrom.
			/// </summary>
			internal FieldInfo Field;

			/// <summary>
			/// Either a plain object or a StackValue. SetValue and Clone unwrap a StackValue to a
			/// plain object before using it as the field's target.
			/// </summary>
			internal object Instance;

			public FieldAccessor(FieldInfo a, object b)
			{
				Field = a;
				Instance = b;
				Kind = StackValueKind.Reference;
			}

			internal override nint GetAddress()
			{
				throw new NotSupportedException();
			}

			internal override void SetValue(StackValue a)
			{
				// A StackValue instance is converted to a plain object first, so the field is
				// written on that object. Any other Instance, including null, is passed to
				// StateHolder060 unchanged.
				if (Instance != null && Instance is StackValue)
				{
					StateHolder060.Invoke(Field, FieldValueGetter.Invoke((StackValue)Instance, null, FieldValueGetter.Instance03), FieldValueGetter.Invoke(a, null, FieldValueGetter.Instance03), StateHolder060.SetValueCall);
					return;
				}
				StateHolder060.Invoke(Field, Instance, FieldValueGetter.Invoke(a, null, FieldValueGetter.Instance03), StateHolder060.SetValueCall);
			}

			internal override void MergeFrom(StackValue a)
			{
				if (a is FieldAccessor)
				{
					Field = ((FieldAccessor)a).Field;
					Instance = ((FieldAccessor)a).Instance;
					return;
				}
				// Any value that is not a FieldAccessor is stored through ProfileStore, as
				// StoreFrom does.
				ProfileStore.Invoke(this, a, ProfileStore.StoreCall);
			}

			internal override void StoreFrom(StackValue a)
			{
				ProfileStore.Invoke(this, a, ProfileStore.StoreCall);
			}

			internal override object ConvertTo(Type a)
			{
				return FieldValueGetter.Invoke(SelfHolder95.Invoke(this, SelfHolder95.Slot1), a, FieldValueGetter.Instance03);
			}

			internal override StackValue Clone()
			{
				if (Instance != null && Instance is StackValue)
				{
					// Reads the field's current value from the unwrapped instance, paired with a
					// value SingletonCatalog derives from the field, and builds the result through
					// RibbonHost.
					return RibbonHost.Invoke(SingletonCatalog.Invoke(Field, SingletonCatalog.Nu), StateHolder078.Invoke(Field, FieldValueGetter.Invoke((StackValue)Instance, null, FieldValueGetter.Instance03), StateHolder078.SharedInstance176), RibbonHost.Instance);
				}
				return RibbonHost.Invoke(SingletonCatalog.Invoke(Field, SingletonCatalog.Nu), StateHolder078.Invoke(Field, Instance, StateHolder078.SharedInstance176), RibbonHost.Instance);
			}

			internal override bool IsBoxed()
			{
				return ChannelSelector.Invoke(SelfHolder95.Invoke(this, SelfHolder95.Slot1), ChannelSelector.IsBoxedCall);
			}

			internal override bool IsEqualTo(StackValue a)
			{
				if (ChannelSelector.Invoke(a, ChannelSelector.IsReferenceCall))
				{
					if (a is FieldAccessor)
					{
						FieldAccessor b = (FieldAccessor)a;
						// A true result from SharedSlot132 on the two FieldInfo objects rules out
						// equality. The instances must also be the same object, by reference, for
						// the two accessors to compare equal.
						if (SharedSlot132.Invoke(b.Field, Field, SharedSlot132.Primary))
						{
							return false;
						}
						if (b.Instance != Instance)
						{
							return false;
						}
						return true;
					}
					return false;
				}
				return false;
			}
		}
	}
}
