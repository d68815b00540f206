/*
 * Builds delegates that call a reflected method or constructor through one uniform shape: a target
 * object and an object array of arguments in, an object out. CreateInvoker first looks in one of
 * two caches, chosen by whether dispatch must be non-virtual. On a miss it emits a dynamic method
 * that unpacks each array element into a typed local, loads the target, calls the method, boxes or
 * nulls the result, and copies by-ref arguments back into the array. The finished delegate goes
 * into the matching cache, so later requests for the same method and dispatch kind reuse it.
 */
using System;

namespace CilInterpreter
{
    internal partial class InterpreterTypes
    {
		 internal partial class InstructionExecutor
        {
            /// <summary>
            /// When nonVirtual is true the emitted call uses call, otherwise callvirt. Each choice
            /// has its own cache, so one method can hold both delegates at once.
            /// </summary>
            private static InterpreterTypes.InvokeTarget CreateInvoker(System.Reflection.MethodBase method, bool nonVirtual)
            {
                InterpreterTypes.InvokeTarget cached = null;
                if (nonVirtual)
                {
                    // A hit returns the delegate built earlier, and no IL is emitted again.
                    if (emitterByMethod.TryGetValue(method, out cached))
                    {
                        return cached;
                    }
                }
                else
                {
                    if (invokerByMethod.TryGetValue(method, out cached))
                    {
                        return cached;
                    }
                }
                
                var methodInfo = method as System.Reflection.MethodInfo;
                System.Reflection.Emit.DynamicMethod dynamicMethod;
                
                {
                    // The emitted method has an empty name, returns object and takes (object
                    // target, object[] args). The final true skips JIT visibility checks, so
                    // non-public members can also be invoked.
                    dynamicMethod = new System.Reflection.Emit.DynamicMethod(string.Empty,
                        typeof(object),
                        new System.Type[] { typeof(object), typeof(object[]) },
                        true);
                }
                
                System.Reflection.Emit.ILGenerator il;
                
                {
                    il = dynamicMethod.GetILGenerator();
                }
                
                var parameters = method.GetParameters();
                var parameterTypes = new System.Type[parameters.Length];
                
                {
                    // A by-ref parameter's local holds the element type itself. Its address is
                    // passed at the call, and its value afterwards is copied back into the array.
                    for (int i = 0; i < parameterTypes.Length; i++)
                    {
                        if (parameters[i].ParameterType.IsByRef)
                        {
                            parameterTypes[i] = parameters[i].ParameterType.GetElementType();
                        }
                        else
                        {
                            parameterTypes[i] = parameters[i].ParameterType;
                        }
                    }
                }
                // A value-type declaring type needs one extra local, last in the array, holding a
                // managed reference to the unboxed target. For a struct method with two parameters
                // there are three locals, and index 2 is that reference.
                var localCount = parameterTypes.Length;
                
                if (method.DeclaringType.IsValueType)
                {
                    localCount++;
                }
                
                System.Reflection.Emit.LocalBuilder[] locals;
                
                {
                    locals = new System.Reflection.Emit.LocalBuilder[localCount];
                    for (int i = 0; i < parameterTypes.Length; i++)
                    {
                        locals[i] = il.DeclareLocal(parameterTypes[i]);
                    }
                    
                    if (method.DeclaringType.IsValueType)
                    {
                        locals[locals.Length - 1] = il.DeclareLocal(method.DeclaringType.MakeByRefType());
                    }
                    
                    // Each args[i] is converted to its parameter type: value types are unboxed,
                    // and reference types are cast unless the type is object. An element that does
                    // not match fails at run time when the delegate runs, not here.
                    for (int i = 0; i < parameterTypes.Length; i++)
                    {
                        il.Emit(System.Reflection.Emit.OpCodes.Ldarg_1);
                        il.Emit(System.Reflection.Emit.OpCodes.Ldc_I4, i);
                        il.Emit(System.Reflection.Emit.OpCodes.Ldelem_Ref);
                        if (parameterTypes[i].IsValueType)
                        {
                            il.Emit(System.Reflection.Emit.OpCodes.Unbox_Any, parameterTypes[i]);
                        }
                        else if (parameterTypes[i] != typeof(object))
                        {
                            il.Emit(System.Reflection.Emit.OpCodes.Castclass, parameterTypes[i]);
                        }
                        
                        il.Emit(System.Reflection.Emit.OpCodes.Stloc, locals[i]);
                    }
                    
                    // Only instance members load a target, so for static methods the first
                    // delegate argument is never read.
                    if (!method.IsStatic)
                    {
                        il.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
                        if (method.DeclaringType.IsValueType)
                        {
                            // Unbox yields a reference into the boxed object rather than a copy. A
                            // mutating struct method therefore changes the very box the caller
                            // passed in.
                            il.Emit(System.Reflection.Emit.OpCodes.Unbox, method.DeclaringType);
                            il.Emit(System.Reflection.Emit.OpCodes.Stloc, locals[locals.Length - 1]);
                            il.Emit(System.Reflection.Emit.OpCodes.Ldloc_S, locals[locals.Length - 1]);
                        }
                        else
                        {
                            il.Emit(System.Reflection.Emit.OpCodes.Castclass, method.DeclaringType);
                        }
                    }
                    
                    // Arguments are pushed after the target in declared order. By-ref parameters
                    // get their local's address, so the callee writes straight into it.
                    for (int i = 0; i < parameterTypes.Length; i++)
                    {
                        if (parameters[i].ParameterType.IsByRef)
                        {
                            il.Emit(System.Reflection.Emit.OpCodes.Ldloca_S, locals[i]);
                        }
                        else
                        {
                            il.Emit(System.Reflection.Emit.OpCodes.Ldloc, locals[i]);
                        }
                    }
                }
                {
                    // A ConstructorInfo goes through the same opcode as a method, so it runs on
                    // the target passed in. No new object is allocated here.
                    if (nonVirtual)
                    {
                        if (methodInfo != null)
                        {
                            il.Emit(System.Reflection.Emit.OpCodes.Call,
                                methodInfo);
                        }
                        else
                        {
                            il.Emit(System.Reflection.Emit.OpCodes.Call,
                                method as System.Reflection.ConstructorInfo);
                        }
                    }
                    else
                    {
                        if (methodInfo != null)
                        {
                            il.Emit(System.Reflection.Emit.OpCodes.Callvirt,
                                methodInfo);
                        }
                        else
                        {
                            il.Emit(System.Reflection.Emit.OpCodes.Callvirt,
                                method as System.Reflection.ConstructorInfo);
                        }
                    }
                    
                    // The return value is normalised to object. Void methods and constructors
                    // yield null, by-ref returns are dereferenced, value types are boxed, and
                    // references pass through unchanged.
                    if (methodInfo == null ||
                        methodInfo.ReturnType == typeof(void))
                    {
                        il.Emit(System.Reflection.Emit.OpCodes.Ldnull);
                    }
                    else if (methodInfo.ReturnType.IsByRef)
                    {
                        // For a ref return, a value-type element is copied out with ldobj and then
                        // boxed. A reference element is read with ldind.ref.
                        var elementType = methodInfo.
                            ReturnType.GetElementType();
                        if (elementType.IsValueType)
                        {
                            il.Emit(System.Reflection.Emit.OpCodes.Ldobj, elementType);
                        }
                        else
                        {
                            il.Emit(System.Reflection.Emit.OpCodes.Ldind_Ref);
                        }

                        if (elementType.IsValueType)
                        {
                            il.Emit(System.Reflection.Emit.OpCodes.Box, elementType);
                        }
                    }
                    else if (methodInfo.ReturnType.IsValueType)
                    {
                        il.Emit(System.Reflection.Emit.OpCodes.Box,
                            methodInfo.ReturnType);
                    }
                    
                    // Write-back runs after the call, with the result still on the stack beneath
                    // it. For example, F(ref int x) called with args {5} that sets x to 6 leaves
                    // args[0] holding a boxed 6.
                    for (int i = 0; i < parameterTypes.Length; i++)
                    {
                        if (parameters[i].ParameterType.IsByRef)
                        {
                            il.Emit(System.Reflection.Emit.OpCodes.Ldarg_1);
                            il.Emit(System.Reflection.Emit.OpCodes.Ldc_I4, i);
                            il.Emit(System.Reflection.Emit.OpCodes.Ldloc, locals[i]);

                            if (locals[i].LocalType.IsValueType)
                            {
                                il.Emit(System.Reflection.Emit.OpCodes.Box,
                                    locals[i].LocalType);
                            }
                            
                            il.Emit(System.Reflection.Emit.OpCodes.Stelem_Ref);
                        }
                    }
                    
                    il.Emit(System.Reflection.Emit.OpCodes.Ret);
                }
                
                // The delegate type must match the emitted signature (object, object[]) returning
                // object.
                var invoker = (InterpreterTypes.InvokeTarget)dynamicMethod.
                    CreateDelegate(typeof(InterpreterTypes.InvokeTarget));
                
                {
                    // The delegate is stored in the cache for its dispatch kind. Dictionary.Add
                    // throws if that method is already present under the key.
                    if (nonVirtual)
                    {
                        emitterByMethod.Add(method, invoker);
                    }
                    else
                    {
                        invokerByMethod.Add(method, invoker);
                    }
                }
                
                return invoker;
            }
        }
    }
}
