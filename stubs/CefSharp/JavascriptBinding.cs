// Stand-in for CefSharp (CefSharp.Core): binding .NET objects to page script, and messages from page script.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CefSharp.JavascriptBinding;

namespace CefSharp
{
    /// <summary>Options of a bound object.</summary>
    public class BindingOptions
    {
    }

    /// <summary>The objects bound to page script, by name.</summary>
    public interface IJavascriptObjectRepository
    {
        /// <summary>How .NET member names appear to page script.</summary>
        IJavascriptNameConverter NameConverter { get; set; }

        /// <summary>Binds an object under a name; a name can be bound once.</summary>
        void Register(string name, object objectToBind, bool isAsync, BindingOptions options);
    }

    /// <summary>The repository of a browser control.</summary>
    public class JavascriptObjectRepository : IJavascriptObjectRepository
    {
        private readonly Dictionary<string, object> _objects = new Dictionary<string, object>();

        public IJavascriptNameConverter NameConverter { get; set; }

        public void Register(string name, object objectToBind, bool isAsync, BindingOptions options)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("A name is required.", nameof(name));
            }
            if (objectToBind == null)
            {
                throw new ArgumentNullException(nameof(objectToBind));
            }
            if (_objects.ContainsKey(name))
            {
                throw new ArgumentException($"An object is already bound as '{name}'.", nameof(name));
            }
            _objects.Add(name, objectToBind);
        }

        /// <summary>Whether an object is bound under the name.</summary>
        public bool IsBound(string name) => _objects.ContainsKey(name);
    }

    /// <summary>A message a page posted to the host.</summary>
    public class JavascriptMessageReceivedEventArgs : EventArgs
    {
        public JavascriptMessageReceivedEventArgs(IFrame frame, object message)
        {
            Frame = frame;
            Message = message;
        }

        public IFrame Frame { get; }

        /// <summary>
        /// The message as script values arrive: null, string, bool, number, a list, or a
        /// dictionary of named values.
        /// </summary>
        public object Message { get; }

        /// <summary>
        /// Converts the message to <typeparamref name="T"/>: a dictionary fills a constructor whose
        /// parameters it names, or else the writable properties of a new instance.
        /// </summary>
        public T ConvertMessageTo<T>() => (T)ConvertTo(Message, typeof(T));

        private static object ConvertTo(object value, Type type)
        {
            if (value == null)
            {
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            var underlying = Nullable.GetUnderlyingType(type) ?? type;
            if (underlying.IsEnum)
            {
                return value is string text ? Enum.Parse(underlying, text, true) : Enum.ToObject(underlying, value);
            }
            if (value is IConvertible && (underlying.IsPrimitive || underlying == typeof(string) || underlying == typeof(decimal)))
            {
                return Convert.ChangeType(value, underlying, CultureInfo.InvariantCulture);
            }
            if (value is IDictionary<string, object> map)
            {
                return FromDictionary(map, underlying);
            }
            if (value is IEnumerable items && !(value is string))
            {
                var elementType = underlying.IsArray
                    ? underlying.GetElementType()
                    : underlying.GetGenericArguments().FirstOrDefault() ?? typeof(object);
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
                foreach (var item in items)
                {
                    list.Add(ConvertTo(item, elementType));
                }
                if (underlying.IsArray)
                {
                    var array = Array.CreateInstance(elementType, list.Count);
                    list.CopyTo(array, 0);
                    return array;
                }
                return list;
            }
            throw new InvalidCastException($"Cannot convert {value.GetType()} to {type}.");
        }

        private static object FromDictionary(IDictionary<string, object> map, Type type)
        {
            var values = new Dictionary<string, object>(map, StringComparer.OrdinalIgnoreCase);
            var constructor = type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().Length > 0
                                     && c.GetParameters().All(p => values.ContainsKey(p.Name) || p.HasDefaultValue));
            object instance;
            if (constructor != null)
            {
                var arguments = constructor.GetParameters()
                    .Select(p => values.TryGetValue(p.Name, out var v) ? ConvertTo(v, p.ParameterType) : p.DefaultValue)
                    .ToArray();
                instance = constructor.Invoke(arguments);
            }
            else
            {
                instance = Activator.CreateInstance(type);
                foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (property.CanWrite && values.TryGetValue(property.Name, out var v))
                    {
                        property.SetValue(instance, ConvertTo(v, property.PropertyType));
                    }
                }
            }
            return instance;
        }
    }
}

namespace CefSharp.JavascriptBinding
{
    /// <summary>How .NET member names appear to page script.</summary>
    public interface IJavascriptNameConverter
    {
    }

    /// <summary>.NET member names appear to page script in camel case (PostMessage as postMessage).</summary>
    public class CamelCaseJavascriptNameConverter : IJavascriptNameConverter
    {
    }
}
