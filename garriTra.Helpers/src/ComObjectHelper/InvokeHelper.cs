/*
 * Extension methods that read properties, write properties and call methods on any object by name
 * through Type.InvokeMember late binding. When isComObject is false, each call first looks the
 * name up among the reflected public members and returns default or does nothing if it is absent.
 * For COM objects the name goes straight to InvokeMember. Failures in the four Invoke methods are
 * logged and swallowed, so callers get default(T) instead of an exception.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Reflection;
using garriTra.Logger;

namespace garriTra.Helpers.ComObjectHelper
{
    public static class InvokeHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasProperty(this object obj, string propertyName)
        {
            // Unlike the Invoke methods, this has no try/catch, checks only public properties, and
            // throws AmbiguousMatchException when several properties share the name.
            return obj.GetType().GetProperty(propertyName) != null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T InvokeGetProperty<T>(this object obj, string propertyName, bool isComObject = true)
        {
            try
            {
                var type = obj.GetType();

                // The name check is case-sensitive and looks only at public properties.
                if (!isComObject && type.GetProperties().All(propertyInfo => propertyInfo.Name != propertyName))
                {
                    return default(T);
                }

                var value = type.InvokeMember(propertyName, BindingFlags.GetProperty, null, obj, new object[] { });
                // A null result or a result of another type yields default(T) with no log entry;
                // for example, a boxed int requested as long gives 0.
                return value is T ? (T)value : default(T);

            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Failed to get {propertyName} property of object:{obj}");
                return default(T);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InvokeSetProperty(this object obj, string propertyName, object value, bool isComObject = true)
        {
            try
            {
                var type = obj.GetType();

                if (!isComObject && type.GetProperties().All(propertyInfo => propertyInfo.Name != propertyName))
                {
                    return;
                }

                // The value is passed as the setter's single argument.
                type.InvokeMember(propertyName, BindingFlags.SetProperty, null, obj, new object[] { value });

            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Failed to set {propertyName} property of object:{obj}");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InvokeMethod(this object obj, string methodName, object[] value, bool isComObject = true)
        {
            try
            {
                var type = obj.GetType();

                // The match is by name only, so any overload counts. InvokeMember then checks the
                // argument types, and a mismatch ends in the catch block.
                if (!isComObject && type.GetMethods().All(methodInfo => methodInfo.Name != methodName))
                {
                    return;
                }

                type.InvokeMember(methodName, BindingFlags.InvokeMethod, null, obj, value);

            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Failed to invoke {methodName} method of object:{obj}");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T InvokeMethod<T>(this object obj, string methodName, object[] value, bool isComObject = true)
        {
            try
            {
                var type = obj.GetType();

                if (!isComObject && type.GetMethods().All(methodInfo => methodInfo.Name != methodName))
                {
                    return default(T);
                }

                var returnValue = type.InvokeMember(methodName, BindingFlags.InvokeMethod, null, obj, value);
                // The same type rule applies as in InvokeGetProperty, so a void method or a null
                // return gives default(T).
                return returnValue is T ? (T)returnValue : default(T);

            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Failed to invoke {methodName} method of object:{obj}");
                return default(T);
            }
        }
    }
}
