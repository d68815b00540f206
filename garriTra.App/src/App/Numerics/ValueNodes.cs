/*
 * Wraps a native-size integer in a value node whose payload Inner is an Int64Value when
 * RasterCanvas.Invoke(RasterCanvas.Primary) returns 8, and an IntegerValue otherwise. Every
 * constructor, converter and rewrapping helper repeats that same test and casts Inner to the
 * matching type, so the test must give the same answer for the whole life of an instance. Kind is
 * 3 after signed construction and 4 after unsigned construction. ValueKind, which is 12 or 13 by
 * default or supplied by the caller, steers ConvertToUnit and the untyped branch of Convert. Most
 * numeric accessors forward to Inner, and the ScaledComparable family rewraps one of those results
 * into a new NativeIntValue.
 */
using System;

namespace App.Numerics
{

    internal partial class ValueNodes
    {
        private partial class NativeIntValue : ValueBase
        {
            /// <summary>
            /// Signed native constructor. Both branches set Kind 3 and ValueKind 12; only the
            /// payload type and the helper that reads a differ. The 64-bit branch uses WarpField
            /// and the other uses KernelSmoother, and both receive a by ref.
            /// </summary>
            public NativeIntValue(  nint a)
            {
                
                 Kind = (  ValueFlags ) (  3 );
                
                // A result of 8 selects the 64-bit Int64Value payload. Every later cast of Inner
                // in this class repeats this test and assumes it still matches. If the answer
                // differed from the one seen at construction, those casts would throw
                // InvalidCastException.
                if ( RasterCanvas.Invoke( RasterCanvas.Primary ) == 8 )
                {
                    
                    Inner = new   Int64Value( WarpField.Invoke( ref a , WarpField.Primary ) );
                    
                    ValueKind = (  ValueKind ) (  12 );
                    
                    return;
                }
                else
                {
                    
                    Inner = new   IntegerValue( KernelSmoother.Invoke( ref a , KernelSmoother.Primary ) );


                    ValueKind = (   ValueKind ) (  12 );
                    
                    return;
                }
            }

            /// <summary>
            /// Unsigned counterpart of the nint constructor. It sets Kind to 4 and ValueKind
            /// to 13, the same values as the ulong overloads, unlike the signed constructor.
            /// </summary>
            public NativeIntValue(   nuint a)
            {
                
                 // Kind 4 marks unsigned construction. It is ValueKind 13, not Kind, that later
                 // makes the untyped path of Convert return a UIntPtr.
                 Kind = (  ValueFlags ) (  4 );
                
                if ( RasterCanvas.Invoke( RasterCanvas.Primary ) == 8 )
                {
                    
                    Inner = new   Int64Value( LutCache.Invoke( ref a , LutCache.Primary ) );
                    
                    ValueKind = (  ValueKind ) (  13 );
                    
                    return;
                }
                else
                {
                    
                    // This branch reads a through InitTokens with the Slot1 selector, unlike the
                    // other helpers here, which use Primary.
                    Inner = new   IntegerValue( InitTokens.Invoke( ref a , InitTokens.Slot1 ) );


                    ValueKind = (   ValueKind ) (  13 );
                    
                    return;
                }
            }

            /// <summary>
            /// Produces a zero payload of the matching width with the signed defaults. Clone relies
            /// on this constructor and then overwrites Inner and ValueKind.
            /// </summary>
            public NativeIntValue()
            {
                
                 Kind = (  ValueFlags ) (  3 );
                
                if ( RasterCanvas.Invoke( RasterCanvas.Primary ) == 8 )
                {
                    
                    Inner = new   Int64Value( (  0L ) );
                    
                    ValueKind = (  ValueKind ) (  12 );
                    
                    return;
                }
                else
                {


                    Inner = new   IntegerValue( (  0 ) );


                    ValueKind = (   ValueKind ) (  12 );
                    
                    return;
                }
            }

            /// <summary>
            /// Builds through the parameterless constructor, which sets Kind 3 and a zero payload,
            /// then replaces Inner with Inner.Clone() and copies ValueKind. Kind is not copied, so
            /// cloning an instance made with Kind 4 gives Kind 3 with the same ValueKind.
            /// </summary>
            public override ValueBase Clone ( )
            {
                
                return new   NativeIntValue (  )
                {
                    
                     Inner = Inner.Clone ( ) ,
                    
                     ValueKind = ValueKind
                };
            }

            /// <summary>
            /// On the non-8 branch the cast to int keeps only the low 32 bits in the default
            /// unchecked context. For example, 0x1_0000_0005 becomes 5 and 0xFFFF_FFFF becomes -1.
            /// </summary>
            public NativeIntValue(   long a)
            {
                
                 Kind = (  ValueFlags ) (  3 );
                
                if ( RasterCanvas.Invoke( RasterCanvas.Primary ) == 8 )
                {
                    
                    Inner = new   Int64Value( (   long ) (  a ) );
                    
                    ValueKind = (  ValueKind ) (  12 );
                    
                    return;
                }
                else
                {
                    
                    Inner = new   IntegerValue( (   int ) (  a ) );


                    ValueKind = (   ValueKind ) (  12 );
                    
                    return;
                }
            }

            /// <summary>
            /// Same as the long constructor, but ValueKind is taken from b unchanged. A caller can
            /// therefore pair the signed Kind 3 with ValueKind 13, which makes the untyped Convert
            /// path return a UIntPtr.
            /// </summary>
            public NativeIntValue(   long a,   ValueKind b)
            {
                
                 Kind = (  ValueFlags ) (  3 );
                
                if ( RasterCanvas.Invoke( RasterCanvas.Primary ) == 8 )
                {
                    
                    Inner = new   Int64Value( (   long ) (  a ) );
                    
                    ValueKind = b;
                    
                    return;
                }
                else
                {
                    
                    Inner = new   IntegerValue( (   int ) (  a ) );


                    ValueKind = b;
                    
                    return;
                }
            }

            /// <summary>
            /// On the non-8 branch the cast to uint keeps the low 32 bits, so 0x1_0000_0002 becomes
            /// 2. On the 8 branch the full ulong goes to the Int64Value constructor.
            /// </summary>
            public NativeIntValue(   ulong a)
            {
                
                 Kind = (  ValueFlags ) (  4 );
                
                if ( RasterCanvas.Invoke( RasterCanvas.Primary ) == 8 )
                {
                    
                    Inner = new   Int64Value( (   ulong ) (  a ) );
                    
                    ValueKind = (  ValueKind ) (  13 );
                    
                    return;
                }
                else
                {
                    
                    Inner = new   IntegerValue( (   uint ) (  a ) );


                    ValueKind = (   ValueKind ) (  13 );
                    
                    return;
                }
            }

            /// <summary>
            /// Unsigned counterpart of the long-plus-ValueKind constructor: Kind is fixed at 4 and
            /// ValueKind comes from b.
            /// </summary>
            public NativeIntValue(   ulong a,   ValueKind b)
            {
                
                 Kind = (  ValueFlags ) (  4 );
                
                if ( RasterCanvas.Invoke( RasterCanvas.Primary ) == 8 )
                {
                    
                    Inner = new   Int64Value( (   ulong ) (  a ) );
                    
                    ValueKind = b;
                    
                    return;
                }
                else
                {
                    
                    Inner = new   IntegerValue( (   uint ) (  a ) );


                    ValueKind = b;
                    
                    return;
                }
            }

            /// <summary>
            /// Passes the payload Inner to ConstantTokens with Slot11. IsPositive below passes this
            /// node instead.
            /// </summary>
            public override   bool IsZero ( )
            {
                
                return ConstantTokens.Invoke( Inner , ConstantTokens.Slot11 );
                
            }

            /// <summary>
            /// Returns the negation of the Slot11 check applied to this node rather than to Inner,
            /// so the answer depends on how ConstantTokens handles a NativeIntValue.
            /// </summary>
            public override   bool IsPositive ( )
            {
                
                return !ConstantTokens.Invoke( this , ConstantTokens.Slot11 );
                
            }

            /// <summary>
            /// Checks this node with Slot12. This is separate from IsNullable, which does not look
            /// at the state at all.
            /// </summary>
            internal override   bool IsNull ( )
            {
                
                return ConstantTokens.Invoke( this , ConstantTokens.Slot12 );
                
            }

            /// <summary>
            /// Answers true for every instance, whatever the payload, Kind or ValueKind.
            /// </summary>
            internal override   bool IsNullable ( )
            {
                
                return (  true );
                
            }

            /// <summary>
            /// Maps a requested ValueKind to a view of this value. Each numeric target goes through
            /// an accessor that forwards to Inner.
            /// </summary>
            public override   ValueNode ConvertToUnit (   ValueKind a)
            {
                
                switch ( a )
                {
                    
                    // Both native kinds return this instance itself, not a copy, so a caller that
                    // changes the result changes this node. Only ValueKind 16 below yields an
                    // independent Clone.
                    case (  ValueKind ) (  12 ):
                    
                    return this;
                        

                    case (  ValueKind ) (  13 ):
                    
                    return this;
                        

                    // Kind 11 maps to PrimaryPart, kinds 1 through 6 map to SecondaryPart through
                    // SeptenaryPart, and kinds 7 and 8 map to the two magnitude accessors.
                    case (  ValueKind ) (  11 ):
                    
                    return PrimaryPart ( );
                        

                    case (  ValueKind ) (  1 ):
                    
                    return SecondaryPart ( );
                        

                    case (  ValueKind ) (  2 ):
                    
                    return TertiaryPart ( );
                        

                    case (  ValueKind ) (  3 ):
                    
                    return QuaternaryPart ( );
                        

                    case (  ValueKind ) (  4 ):
                    
                    return QuinaryPart ( );
                        

                    case (  ValueKind ) (  5 ):
                    
                    return SenaryPart ( );
                        

                    case (  ValueKind ) (  6 ):
                    
                    return SeptenaryPart ( );
                        

                    case (  ValueKind ) (  7 ):
                    
                    return Magnitude ( );
                        

                    case (  ValueKind ) (  8 ):
                    
                    return UnsignedMagnitude ( );
                        

                    case (  ValueKind ) (  16 ):
                    
                    return Clone ( );
                        

                    // Any other kind, such as 9, 10 or 14, throws a plain System.Exception whose
                    // message is ErrorCode 4 turned into a string.
                    default:
                    
                    throw new   System.Exception ( (   ErrorCode ) (  4 ).ToString ( ) );
                }
            }

            /// <summary>
            /// Reads the payload back as an IntPtr: the Int64 value on the 8 branch, or the Int32
            /// key on the other branch. ValueKind and Kind are ignored, and the payload is always
            /// read through its signed accessor.
            /// </summary>
            internal   nint ToIntPtr ( )
            {
                
                if ( RasterCanvas.Invoke( RasterCanvas.Primary ) == 8 )
                {
                    
                    return new   System.IntPtr ( ((  Int64Value ) (  Inner ) ).Data.AsInt64 );

                    
                }
                else
                {
                    
                    
                    return new   System.IntPtr ( ((  IntegerValue ) (  Inner ) ).Key.AsInt32 );
                    
                    
                }

                
                
            }

            /// <summary>
            /// Boxes the payload as IntPtr or UIntPtr for a requested target type. An explicit nint
            /// or nuint target decides the result directly, while a null or object target defers to
            /// ValueKind.
            /// </summary>
            internal override   object Convert (   System.Type a)
            {
                
                // When the Secondary check of a against null and the ConstantTokens Slot8 check
                // both pass, a is replaced by the result of TypeTokens with Slot7. Every
                // comparison below then tests the replaced type, not the one passed in.
                if ( AttributeBinder.Invoke( a , (   System.Type ) (  null ) , AttributeBinder.Secondary ) && ConstantTokens.Invoke( a , ConstantTokens.Slot8 ) )
                {
                    
                    
                    a = TypeTokens.Invoke( a , TypeTokens.Slot7 );

                    
                    
                }

                
                // A target that matches, under the Primary check, the nint type obtained from
                // KerningTable gets an IntPtr built from the payload's signed value, whatever
                // ValueKind holds.
                if (  AttributeBinder.Invoke( a , KerningTable.Invoke( typeof (   nint ).TypeHandle , KerningTable.Primary ) , AttributeBinder.Primary ))
                {
                    
                    if ( RasterCanvas.Invoke( RasterCanvas.Primary ) == 8 )
                    {
                        
                        
                        return (   object ) (  new   System.IntPtr ( ((  Int64Value ) (  Inner ) ).Data.AsInt64 ) );

                        
                        
                    }
                    else
                    {
                        
                        
                        return (   object ) (  new   System.IntPtr ( ((  IntegerValue ) (  Inner ) ).Key.AsInt32 ) );
                        
                        
                    }

                    
                }

                

                // A nuint target gets a UIntPtr from the payload's unsigned accessor. Like the
                // nint case, this ignores ValueKind.
                if (  AttributeBinder.Invoke( a , KerningTable.Invoke( typeof (   nuint ).TypeHandle , KerningTable.Primary ) , AttributeBinder.Primary ))
                {
                    
                    if ( RasterCanvas.Invoke( RasterCanvas.Primary ) == 8 )
                    {
                        
                        
                        return (   object ) (  new   System.UIntPtr ( ((  Int64Value ) (  Inner ) ).Data.AsUInt64 ) );

                        
                        
                    }
                    else
                    {
                        
                        
                        return (   object ) (  new   System.UIntPtr ( ((  IntegerValue ) (  Inner ) ).Key.AsUInt32 ) );
                        
                        
                    }

                    
                }

                

                
                // A null or object target falls back to ValueKind: exactly 12 gives an IntPtr, and
                // any other value, including the default 13, gives a UIntPtr. For example, on the
                // 8 branch with a payload of -1 and ValueKind 13, the result is a UIntPtr built
                // from AsUInt64.
                if (  AttributeBinder.Invoke( a , (   System.Type ) (  null ) , AttributeBinder.Primary ) ||  AttributeBinder.Invoke( a , KerningTable.Invoke( typeof (   object ).TypeHandle , KerningTable.Primary ) , AttributeBinder.Primary ))
                {
                    
                    if ( RasterCanvas.Invoke( RasterCanvas.Primary ) == 8 )
                    {
                        
                        if ( ValueKind == (   ValueKind ) (  12 ) )
                        {
                            
                            
                            return (   object ) (  new   System.IntPtr ( ((  Int64Value ) (  Inner ) ).Data.AsInt64 ) );

                            
                            
                        }
                        else
                        {
                            
                            
                            return (   object ) (  new   System.UIntPtr ( ((  Int64Value ) (  Inner ) ).Data.AsUInt64 ) );
                            
                            
                        }

                        
                        
                    }
                    else
                    {
                        
                        if ( ValueKind == (  ValueKind ) (  12 ) )
                        {
                            
                            
                            return (   object ) (  new   System.IntPtr ( ((  IntegerValue ) (  Inner ) ).Key.AsInt32 ) );

                            
                            
                        }
                        else
                        {
                            
                            
                            return (   object ) (  new   System.UIntPtr ( ((  IntegerValue ) (  Inner ) ).Key.AsUInt32 ) );
                            
                            
                        }

                        
                        
                    }

                    
                }

                

                
                // Every other target type ends here with InvalidOperandException, after the three
                // checks above have all failed.
                throw new   InvalidOperandException ( );
            }

            /// <summary>
            /// This accessor and the six that follow return whatever the Int64Value or IntegerValue
            /// payload computes.
            /// </summary>
            public override   IntegerValue PrimaryPart ( )
            {
                
                return Inner.PrimaryPart ( );
            }

            public override   IntegerValue SecondaryPart ( )
            {
                
                return Inner.SecondaryPart ( );
            }

            public override   IntegerValue TertiaryPart ( )
            {
                
                return Inner.TertiaryPart ( );
            }

            public override   IntegerValue QuaternaryPart ( )
            {
                
                return Inner.QuaternaryPart ( );
            }

            public override   IntegerValue QuinaryPart ( )
            {
                
                return Inner.QuinaryPart ( );
            }

            public override   IntegerValue SenaryPart ( )
            {
                
                return Inner.SenaryPart ( );
            }

            public override   IntegerValue SeptenaryPart ( )
            {
                
                return Inner.SeptenaryPart ( );
            }

            public override   Int64Value Magnitude ( )
            {
                
                return Inner.Magnitude ( );
            }

            public override   Int64Value UnsignedMagnitude ( )
            {
                
                return Inner.UnsignedMagnitude ( );
            }

            /// <summary>
            /// The next eight accessors alias other members of this class rather than Inner.
            /// Octonary maps to Secondary, Nonary to Quaternary, Denary to Senary, ScaleVector to
            /// Magnitude, Undenary to Tertiary, Duodenary to Quinary, Tredenary to Septenary and
            /// Offset to UnsignedMagnitude. Changing a target therefore changes its alias too.
            /// </summary>
            public override   IntegerValue OctonaryPart ( )
            {
                
                return SecondaryPart ( );
            }

            public override   IntegerValue NonaryPart ( )
            {
                
                return QuaternaryPart ( );
            }

            public override   IntegerValue DenaryPart ( )
            {
                
                return SenaryPart ( );
            }

            public override   Int64Value ScaleVector ( )
            {
                
                return Magnitude ( );
            }

            public override   IntegerValue UndenaryPart ( )
            {
                
                return TertiaryPart ( );
            }

            public override   IntegerValue DuodenaryPart ( )
            {
                
                return QuinaryPart ( );
            }

            public override   IntegerValue TredenaryPart ( )
            {
                
                return SeptenaryPart ( );
            }

            public override   Int64Value Offset ( )
            {
                
                return UnsignedMagnitude ( );
            }

            /// <summary>
            /// Forwarding to Inner resumes here for the remaining parts and for the Shift, Inverse,
            /// Sum and Difference results.
            /// </summary>
            public override   IntegerValue QuaterdenaryPart ( )
            {
                
                return Inner.QuaterdenaryPart ( );
            }

            public override   IntegerValue QuinquadenaryPart ( )
            {
                
                return Inner.QuinquadenaryPart ( );
            }

            public override   IntegerValue SexadenaryPart ( )
            {
                
                return Inner.SexadenaryPart ( );
            }

            public override   IntegerValue SeptendenaryPart ( )
            {
                
                return Inner.SeptendenaryPart ( );
            }

            public override   IntegerValue OctodenaryPart ( )
            {
                
                return Inner.OctodenaryPart ( );
            }

            public override   IntegerValue NovemdenaryPart ( )
            {
                
                return Inner.NovemdenaryPart ( );
            }

            public override   Int64Value Shift ( )
            {
                
                return Inner.Shift ( );
            }

            public override   Int64Value Inverse ( )
            {
                
                return Inner.Inverse ( );
            }

            public override   IntegerValue VigesimoPart ( )
            {
                
                return Inner.VigesimoPart ( );
            }

            public override   IntegerValue VigesimoPrimaPart ( )
            {
                
                return Inner.VigesimoPrimaPart ( );
            }

            public override   IntegerValue VigesimoSecundaPart ( )
            {
                
                return Inner.VigesimoSecundaPart ( );
            }

            public override   IntegerValue VigesimoTertiaPart ( )
            {
                
                return Inner.VigesimoTertiaPart ( );
            }

            public override   IntegerValue VigesimoQuartaPart ( )
            {
                
                return Inner.VigesimoQuartaPart ( );
            }

            public override   IntegerValue VigesimoQuintaPart ( )
            {
                
                return Inner.VigesimoQuintaPart ( );
            }

            public override   Int64Value Sum ( )
            {
                
                return Inner.Sum ( );
            }

            public override   Int64Value Difference ( )
            {
                
                return Inner.Difference ( );
            }

            /// <summary>
            /// Ratio, Product and Quotient return DoubleValue straight from the payload, and none
            /// of them is rewrapped into a native node.
            /// </summary>
            public override   DoubleValue Ratio ( )
            {
                
                return Inner.Ratio ( );
            }

            public override   DoubleValue Product ( )
            {
                
                return Inner.Product ( );
            }

            public override   DoubleValue Quotient ( )
            {
                
                return Inner.Quotient ( );
            }

            /// <summary>
            /// The six ScaledComparable members share one shape: the 8 branch takes a 64-bit
            /// result, the other branch takes a 32-bit part, and both rebuild a NativeIntValue.
            /// This member, Next and Final use the long constructor, giving Kind 3 and ValueKind 12
            /// regardless of this node's own ValueKind.
            /// </summary>
            public override   NativeIntValue ScaledComparable ( )
            {
                
                if ( RasterCanvas.Invoke( RasterCanvas.Primary ) == 8 )
                {
                    
                    return new   NativeIntValue ( ScaleVector ( ).Data.AsInt64 );

                    
                }
                else
                {
                    
                    // Casting to long sign-extends the Int32 key, so -1 stays -1. The long
                    // constructor then narrows it back to int on this branch.
                    return new   NativeIntValue ( (   long ) (  DenaryPart ( ).Key.AsInt32 ) );
                    
                    
                }

                
                
            }

            /// <summary>
            /// Alt, Last and End go through the ulong constructor, so their results have Kind 4 and
            /// ValueKind 13.
            /// </summary>
            public override   NativeIntValue ScaledComparableAlt ( )
            {
                
                if ( RasterCanvas.Invoke( RasterCanvas.Primary ) == 8 )
                {
                    
                    return new   NativeIntValue ( Offset ( ).Data.AsUInt64 );

                    
                }
                else
                {
                    
                    // Casting to ulong zero-extends the UInt32 key, so 0xFFFF_FFFF becomes
                    // 4294967295. The ulong constructor then narrows it back to uint.
                    return new   NativeIntValue ( (   ulong ) (  TredenaryPart ( ).Key.AsUInt32 ) );
                    
                    
                }

                
                
            }

            /// <summary>
            /// Uses Shift on the 8 branch and OctodenaryPart otherwise, both read as signed.
            /// </summary>
            public override   NativeIntValue ScaledComparableNext ( )
            {
                
                if ( RasterCanvas.Invoke( RasterCanvas.Primary ) == 8 )
                {
                    
                    return new   NativeIntValue ( Shift ( ).Data.AsInt64 );

                    
                }
                else
                {
                    
                    return new   NativeIntValue ( (   long ) (  OctodenaryPart ( ).Key.AsInt32 ) );
                    
                    
                }

                
                
            }

            /// <summary>
            /// Uses Sum on the 8 branch and VigesimoQuartaPart otherwise, both read through
            /// unsigned accessors.
            /// </summary>
            public override   NativeIntValue ScaledComparableLast ( )
            {
                
                if ( RasterCanvas.Invoke( RasterCanvas.Primary ) == 8 )
                {
                    
                    return new   NativeIntValue ( Sum ( ).Data.AsUInt64 );

                    
                }
                else
                {
                    
                    return new   NativeIntValue ( (   ulong ) (  VigesimoQuartaPart ( ).Key.AsUInt32 ) );
                    
                    
                }

                
                
            }

            /// <summary>
            /// Uses Inverse on the 8 branch and NovemdenaryPart otherwise, rebuilt as a signed
            /// node.
            /// </summary>
            public override   NativeIntValue ScaledComparableFinal ( )
            {
                
                if ( RasterCanvas.Invoke( RasterCanvas.Primary ) == 8 )
                {
                    
                    return new   NativeIntValue ( Inverse ( ).Data.AsInt64 );

                    
                }
                else
                {
                    
                    return new   NativeIntValue ( (   long ) (  NovemdenaryPart ( ).Key.AsInt32 ) );
                    
                    
                }

                
                
            }

            /// <summary>
            /// Uses Difference on the 8 branch and VigesimoQuintaPart otherwise, rebuilt as an
            /// unsigned node.
            /// </summary>
            public override   NativeIntValue ScaledComparableEnd ( )
            {
                
                if ( RasterCanvas.Invoke( RasterCanvas.Primary ) == 8 )
                {
                    
                    return new   NativeIntValue ( Difference ( ).Data.AsUInt64 );

                    
                }
                else
                {
                    
                    return new   NativeIntValue ( (   ulong ) (  VigesimoQuintaPart ( ).Key.AsUInt32 ) );
                    
                    
                }

                
                
            }

            /// <summary>
            /// Returns the negated value, not an unchanged duplicate. The payload is read as signed
            /// and negated, and the long constructor then sets Kind 3 and ValueKind 12 whatever
            /// this node held. In the default unchecked context, negating long.MinValue gives
            /// long.MinValue.
            /// </summary>
            public override   ValueNode Copy ( )
            {
                
                if ( RasterCanvas.Invoke( RasterCanvas.Primary ) == 8 )
                {
                    
                    return new   NativeIntValue ( -((Int64Value)Inner).Data.AsInt64 );

                    
                }
                else
                {
                    
                    // The int is negated before it is widened, so 5 becomes -5 and int.MinValue
                    // stays int.MinValue.
                    return new   NativeIntValue ( (   long ) (  -((IntegerValue)Inner).Key.AsInt32 ) );
                    
                    
                }

                
            }
        }
    }
}
