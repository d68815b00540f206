/*
 * Compiles a reflected method or constructor into a delegate that takes a target object and an
 * object array of arguments, returns an object, and is then cached. The emitted body copies each
 * array slot into a typed local, loads the target, and pushes each argument or field address. It
 * then makes the call, turns the result into an object or null, and copies by-reference values
 * back into the array before returning. Arguments the map marks as bound are passed as the address
 * of a field rather than as the slot's own value. Cached delegates go into two dictionaries, split
 * by direct or virtual dispatch and keyed by the argument map alone.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace App.Numerics {
    internal partial class ValueNodes {
        internal partial class Box2 {
            /// <summary>
            /// directCall picks call or callvirt dispatch and which cache is read and filled;
            /// argumentMap decides which parameters are bound to fields and also serves as the
            /// cache key.
            /// </summary>
            private static ValueNodes.CompiledInvoker CreateInvoker(System.Reflection.MethodBase method, bool directCall, ValueNodes.ByRefArgumentMap argumentMap) {
                ValueNodes.CompiledInvoker cached = null;
                if (directCall) {
                    if (KeyedStates.TryGetValue(argumentMap, out cached)) {
                        return cached;
                    }
                } else {
                    if (KeyedHandlers.TryGetValue(argumentMap, out cached)) {
                        return cached;
                    }
                }
                // Null for constructors; later steps use that to pick the ConstructorInfo emit
                // overload and to push null as the result.
                System.Reflection.MethodInfo methodInfo = (object)method as System.Reflection.MethodInfo;
                // The dynamic method has signature object(object target, object[] args), is owned
                // by ValueNodes, and skips visibility checks so its IL may call non-public members
                // and take addresses of non-public fields.
                var dynamicMethod = new System.Reflection.Emit.DynamicMethod(string.Empty, System.Type.GetTypeFromHandle(typeof(object).TypeHandle), new System.Type[]{ System.Type.GetTypeFromHandle(typeof(object).TypeHandle), System.Type.GetTypeFromHandle(typeof(object[]).TypeHandle) }, System.Type.GetTypeFromHandle(typeof(ValueNodes).TypeHandle), true);
                var il = dynamicMethod.GetILGenerator();
                var parameters = method.GetParameters();
                var parameterTypes = new System.Type[parameters.Length];
                // By-reference parameters are reduced to their element type so each local holds
                // the value itself; ref int becomes int.
                for (int i = 0; i < parameterTypes.Length; i++) {
                    if ((parameters[i].ParameterType).IsByRef) {
                        parameterTypes[i] = (parameters[i].ParameterType).GetElementType();
                    }
                    else {
                        parameterTypes[i] = parameters[i].ParameterType;
                    }
                }
                // One extra slot at the end is reserved for a managed pointer to a value-type
                // target.
                var localCount = parameterTypes.Length;
                if ((method.DeclaringType).IsValueType) {
                    localCount++;
                }
                var locals = new System.Reflection.Emit.LocalBuilder[localCount];
                for (int i = 0; i < parameterTypes.Length; i++) {
                    // Bound slots stay typed as object because args[i] then holds the field's
                    // owner, not the argument value.
                    if ((argumentMap.IsBound(i))) {
                        locals[i] = (il.DeclareLocal(System.Type.GetTypeFromHandle(typeof(object).TypeHandle)));
                    }
                    else {
                        locals[i] = (il.DeclareLocal(parameterTypes[i]));
                    }
                }
                if ((method.DeclaringType).IsValueType) {
                    locals[locals.Length - 1] = (il.DeclareLocal((method.DeclaringType).MakeByRefType()));
                }
                // First pass copies each args[i] into its local, unboxing value types and casting
                // reference types other than object, so a mismatched argument fails with an
                // invalid cast before the call is made.
                for (int i = 0; i < parameterTypes.Length; i++) {
                    il.Emit(System.Reflection.Emit.OpCodes.Ldarg_1);
                    il.Emit(System.Reflection.Emit.OpCodes.Ldc_I4, i);
                    il.Emit(System.Reflection.Emit.OpCodes.Ldelem_Ref);
                    if (!(argumentMap.IsBound(i))) {
                        if ((parameterTypes[i]).IsValueType) {
                            il.Emit(System.Reflection.Emit.OpCodes.Unbox_Any, parameterTypes[i]);
                        }
                        else if (parameterTypes[i] != System.Type.GetTypeFromHandle(typeof(object).TypeHandle)) {
                            il.Emit(System.Reflection.Emit.OpCodes.Castclass, parameterTypes[i]);
                        }
                    }
                    il.Emit(System.Reflection.Emit.OpCodes.Stloc, locals[i]);
                }
                // For instance methods the target comes from the first delegate argument; a
                // value-type target is unboxed to a pointer into the box, so the call mutates the
                // boxed instance the caller passed rather than a copy.
                if (!(method.IsStatic)) {
                    il.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
                    if ((method.DeclaringType).IsValueType) {
                        il.Emit(System.Reflection.Emit.OpCodes.Unbox, method.DeclaringType);
                        il.Emit(System.Reflection.Emit.OpCodes.Stloc, locals[locals.Length - 1]);
                        il.Emit(System.Reflection.Emit.OpCodes.Ldloc_S, locals[locals.Length - 1]);
                    }
                    else {
                        il.Emit(System.Reflection.Emit.OpCodes.Castclass, method.DeclaringType);
                    }
                }
                // Second pass pushes the real arguments in parameter order; by-reference
                // parameters receive the address of their local so the callee writes into it.
                for (int i = 0; i < parameterTypes.Length; i++) {
                    if (!(argumentMap.IsBound(i))) {
                        if ((parameters[i].ParameterType).IsByRef) {
                            il.Emit(System.Reflection.Emit.OpCodes.Ldloca_S, locals[i]);
                        }
                        else {
                            il.Emit(System.Reflection.Emit.OpCodes.Ldloc, locals[i]);
                        }
                    }
                    else {
                        // For a bound slot the callee gets the address of the mapped field: a
                        // static field directly, or an instance field on the object held in
                        // args[i], unboxed in place for structs or cast for classes.
                        var binding = argumentMap.FindBinding(i);
                        if ((binding.Field).IsStatic) {
                            il.Emit(System.Reflection.Emit.OpCodes.Ldsflda, binding.Field);
                        }
                        else if ((binding.Field.DeclaringType).IsValueType) {
                            il.Emit(System.Reflection.Emit.OpCodes.Ldloc, locals[i]);
                            il.Emit(System.Reflection.Emit.OpCodes.Unbox, binding.Field.DeclaringType);
                            il.Emit(System.Reflection.Emit.OpCodes.Ldflda, binding.Field);
                        }
                        else {
                            il.Emit(System.Reflection.Emit.OpCodes.Ldloc, locals[i]);
                            il.Emit(System.Reflection.Emit.OpCodes.Castclass, binding.Field.DeclaringType);
                            il.Emit(System.Reflection.Emit.OpCodes.Ldflda, binding.Field);
                        }
                    }
                }
                // Call binds exactly to the given method; callvirt dispatches on the runtime type
                // of the target and checks it for null.
                if (directCall) {
                    if (methodInfo != null) {
                        il.EmitCall(System.Reflection.Emit.OpCodes.Call, methodInfo, null);
                    }
                    else {
                        il.Emit(System.Reflection.Emit.OpCodes.Call, (object)method as System.Reflection.ConstructorInfo);
                    }
                }
                else {
                    if (methodInfo != null) {
                        il.EmitCall(System.Reflection.Emit.OpCodes.Callvirt, methodInfo, null);
                    }
                    else {
                        il.Emit(System.Reflection.Emit.OpCodes.Callvirt, (object)method as System.Reflection.ConstructorInfo);
                    }
                }
                // Void methods and constructors yield null; a ref return is dereferenced and boxed
                // when it is a value type, so the delegate never returns a pointer.
                if (methodInfo == null || methodInfo.ReturnType == System.Type.GetTypeFromHandle(typeof(void).TypeHandle)) {
                    il.Emit(System.Reflection.Emit.OpCodes.Ldnull);
                }
                else if ((methodInfo.ReturnType).IsByRef) {
                    var returnType = (methodInfo.ReturnType).GetElementType();
                    if ((returnType).IsValueType) {
                        il.Emit(System.Reflection.Emit.OpCodes.Ldobj, returnType);
                    }
                    else {
                        il.Emit(System.Reflection.Emit.OpCodes.Ldind_Ref);
                    }
                    if ((returnType).IsValueType) {
                        il.Emit(System.Reflection.Emit.OpCodes.Box, returnType);
                    }
                }
                else if ((methodInfo.ReturnType).IsValueType) {
                    il.Emit(System.Reflection.Emit.OpCodes.Box, methodInfo.ReturnType);
                }
                // The result stays on the stack while each store below pushes and consumes its own
                // array, index and value, keeping the stack balanced. Example: for M(ref int x)
                // with args {5} where M adds one, args[0] holds a boxed 6 after the call.
                for (int i = 0; i < parameterTypes.Length; i++) {
                    if ((parameters[i].ParameterType).IsByRef) {
                        if (!(argumentMap.IsBound(i))) {
                            il.Emit(System.Reflection.Emit.OpCodes.Ldarg_1);
                            il.Emit(System.Reflection.Emit.OpCodes.Ldc_I4, i);
                            il.Emit(System.Reflection.Emit.OpCodes.Ldloc, locals[i]);
                            if ((locals[i].LocalType).IsValueType) {
                                il.Emit(System.Reflection.Emit.OpCodes.Box, locals[i].LocalType);
                            }
                            il.Emit(System.Reflection.Emit.OpCodes.Stelem_Ref);
                        }
                        else {
                            var binding = argumentMap.FindBinding(i);
                            // A bound static field's current value is written back into its slot,
                            // boxed when the field is a value type.
                            if ((binding.Field).IsStatic) {
                                il.Emit(System.Reflection.Emit.OpCodes.Ldarg_1);
                                il.Emit(System.Reflection.Emit.OpCodes.Ldc_I4, i);
                                il.Emit(System.Reflection.Emit.OpCodes.Ldsfld, binding.Field);
                                if ((binding.Field.FieldType).IsValueType) {
                                    il.Emit(System.Reflection.Emit.OpCodes.Box, binding.Field.FieldType);
                                }
                                il.Emit(System.Reflection.Emit.OpCodes.Stelem_Ref);
                            }
                            else {
                                // For a bound instance field the slot's owner object is stored
                                // back as is, since the field was changed through its address.
                                il.Emit(System.Reflection.Emit.OpCodes.Ldarg_1);
                                il.Emit(System.Reflection.Emit.OpCodes.Ldc_I4, i);
                                il.Emit(System.Reflection.Emit.OpCodes.Ldloc, locals[i]);
                                if ((locals[i].LocalType).IsValueType) {
                                    il.Emit(System.Reflection.Emit.OpCodes.Box, locals[i].LocalType);
                                }
                                il.Emit(System.Reflection.Emit.OpCodes.Stelem_Ref);
                            }
                        }
                    }
                }
                il.Emit(System.Reflection.Emit.OpCodes.Ret);
                // CreateDelegate completes the dynamic method; the cast is needed because it
                // returns a plain Delegate.
                var invoker = (ValueNodes.CompiledInvoker)(object)dynamicMethod.CreateDelegate(System.Type.GetTypeFromHandle(typeof(ValueNodes.CompiledInvoker).TypeHandle));
                // The new delegate is stored in the same cache the lookup at the top used, so
                // later requests with this map return it without emitting again.
                if (directCall) {
                    KeyedStates.Add(argumentMap, invoker);
                }
                else {
                    KeyedHandlers.Add(argumentMap, invoker);
                }
                return invoker;
            }
        }
    }
}
