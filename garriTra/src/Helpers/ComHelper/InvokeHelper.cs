/*
 * Gives any object late-bound access to members by name, with isComObject defaulting to true.
 * Property reads, property writes and method calls all go through Type.InvokeMember. When
 * isComObject is false, each first checks the name against the type's public members and returns
 * quietly if the name is absent. Exceptions are caught and logged, so callers get default(T) or
 * nothing instead of an exception. ParentOf walks a chain of Parent properties up to the first
 * ancestor of the wanted type.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Logging;
using MvvmCross;
using Vanara.Extensions.Reflection;

namespace garriTra.Helpers.ComHelper
{
    public static class InvokeHelper
    {
        public static bool HasProperty(this object obj, string propertyName)
        {
            return obj.GetType().GetProperty(propertyName) != null;
        }

        public static T InvokeGetProperty<T>(this object obj, string propertyName, bool isComObject = true)
        {
            try
            {
                var type = obj.GetType();

                if (!isComObject)
                {
                    // For a non-COM object, a missing property returns default without reaching
                    // InvokeMember or the logger.
                    if (type.GetProperties().All(propertyInfo => propertyInfo.Name != propertyName))
                    {
                        return default(T);
                    }
                }

                var result = type.InvokeMember(propertyName, BindingFlags.GetProperty, null, obj, new object[] { });

                // A value of a type other than T also yields default: asking for a string from an
                // int property gives null.
                return result is T ? (T)result : default(T);
            }
            catch (Exception ex)
            {
                // The logger is resolved only when an exception is caught, so an ILogger must be
                // registered in the MvvmCross container for this catch block to finish.
                Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, "fail to get property");
                return default(T);
            }
        }

        public static void InvokeSetProperty(this object obj, string propertyName, object value, bool isComObject = true)
        {
            try
            {
                var type = obj.GetType();

                if (!isComObject)
                {
                    if (type.GetProperties().All(propertyInfo => propertyInfo.Name != propertyName))
                    {
                        return;
                    }
                }

                type.InvokeMember(propertyName, BindingFlags.SetProperty, null, obj, new[] { value });
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, "fail to set property");
            }
        }

        public static void InvokeMethod(this object obj, string methodName, object[] value, bool isComObject = true)
        {
            try
            {
                var type = obj.GetType();

                if (!isComObject)
                {
                    // Matches by name only, so overloads are not told apart here; InvokeMember
                    // picks one from the argument array.
                    if (!type.GetMethods().Any(methodInfo => methodInfo.Name == methodName))
                    {
                        return;
                    }
                }

                type.InvokeMember(methodName, BindingFlags.InvokeMethod, null, obj, value);
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, "fail to call method");
            }
        }

        public static T InvokeMethod<T>(this object obj, string methodName, object[] value, bool isComObject = true)
        {
            try
            {
                var type = obj.GetType();

                if (!isComObject)
                {
                    if (!type.GetMethods().Any(methodInfo => methodInfo.Name == methodName))
                    {
                        return default(T);
                    }
                }

                var result = type.InvokeMember(methodName, BindingFlags.InvokeMethod, null, obj, value);
                return result is T ? (T)result : default(T);
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, "fail to call method");
                return default(T);
            }
        }

        public static T ParentOf<T>(this object obj)
        {
            // The first step moves to the parent before any type test, so obj itself is never
            // returned, even when it is already a T.
            do
            {
                obj = obj.GetPropertyValue<object>("Parent");

                // A missing parent ends the walk with default, which is null for reference types.
                if (obj is null)
                {
                    return default;
                }
            } while (!(obj is T ret));

            return (T)obj;
        }
    }
}
