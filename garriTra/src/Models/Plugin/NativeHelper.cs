/*
 * Routes JSON messages from a browser page to native handler objects and answers each one by
 * calling a JavaScript callback the page names. HandleMessage reads a body and splits its dotted
 * Name into PascalCase segments. The first segment picks a provider from the map built in the
 * static constructor, the middle ones are followed through dictionaries or public properties, and
 * the last names the method to invoke. Handlers use the Try extensions, which turn the body's Data
 * into typed arguments, await the action and reply with code 200 or with the exception's HResult
 * and message. Routing failures are reported to the same callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using garriTra.Helpers.TextHelper;
using garriTra.Models.Client;
using garriTra.Models.Client.Session;
using garriTra.Models.Helpers;
using Microsoft.Extensions.Logging;
using MvvmCross;
using Vanara.Extensions.Reflection;

namespace garriTra.Models.Plugin
{
    public static class NativeHelper
    {
        /// <summary>
        /// Maps a provider name to one constructed INative instance, shared by every message and
        /// only filled in the static constructor.
        /// </summary>
        private static readonly IDictionary<string, object> ProvidersMap;

        static NativeHelper()
        {
            // Built once per process from every loaded garriTra assembly; only concrete INative
            // types marked with NativeAttribute are registered, keyed by the attribute's Name. A
            // repeated name keeps the last type resolved.
            ProvidersMap = AppDomain.CurrentDomain.GetAssemblies()
                .Where(assembly => assembly.FullName.Contains("garriTra"))
                .SelectMany(assembly => assembly.GetTypes())
                .Where((type) => typeof(INative).IsAssignableFrom(type)
                    && !type.IsInterface
                    && type.GetCustomAttribute<NativeAttribute>() != null)
                .Aggregate(new ExpandoObject() as IDictionary<string, object>,
                    (dict, type) =>
                    {
                        try
                        {
                            // Building through the IoC container supplies the provider's
                            // registered dependencies; a type that fails to build is logged and
                            // left out instead of stopping the whole map.
                            var classInstance = (INative)Mvx.IoCProvider.IoCConstruct(type);
                            dict[type.GetCustomAttribute<NativeAttribute>().Name] = classInstance;
                        }
                        catch (Exception ex)
                        {
                            Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, $"Error loading {type.Name}");
                        }

                        return dict;
                    });
        }

        /// <summary>
        /// Wraps code, message and data in a Response, serializes it, and returns the same JSON
        /// string that was sent to the page.
        /// </summary>
        private static object _SendMessage<P>(IBrowserHost browser, string callback, P data, int code, string message, object? traces = null)
        {
            var json = JsonHelper.Serialize(new Response<P>(code, message, data: data));

            // The page's callback is called with the reply as its one argument.
            browser.ExecuteJavaScript($"{callback}({json})");

            return json;
        }

        private static object _SendMessage(IBrowserHost browser, string callback, int code, string message)
            => _SendMessage<object?>(browser, callback, null, code, message);

        /// <summary>
        /// An error reply carries the exception's HResult as its code, its Message as its text and
        /// null data.
        /// </summary>
        private static object _SendMessage(IBrowserHost browser, string callback, Exception ex)
            => _SendMessage<object?>(browser, callback, null, ex.HResult, ex.Message, ex.StackTrace);

        /// <summary>
        /// A success reply uses code 200 with the Ok resource text.
        /// </summary>
        private static object _SendMessage<T>(IBrowserHost browser, string callback, T data)
            => _SendMessage<T>(browser, callback, data, 200, MessageResourceManager.Ok);

        private static object _SendMessage(IBrowserHost browser, string callback)
            => _SendMessage<object?>(browser, callback, null);

        /// <summary>
        /// Runs on the Dispatcher resolved from the container; the returned object is the Task made
        /// by the async lambda, not the JSON. Data that deserializes to null counts as an error and
        /// goes to the callback, like any exception from the action; success sends a 200 reply with
        /// null data. ConfigureAwait(false) lets the reply be sent from whichever thread finishes
        /// the action.
        /// </summary>
        public static object Try<TArgs>(this INative.Message message, Func<TArgs, Task> action) where TArgs : class
            => Mvx.IoCProvider.Resolve<Dispatcher>().Invoke(async () =>
            {
                try
                {
                    var args = JsonHelper.Deserialize<TArgs>(message.Body.Data);
                    if (args is null)
                        throw new NullReferenceException(nameof(args));

                    await action(args).ConfigureAwait(false);

                    return _SendMessage(message.Browser, message.Body.Callback);
                }
                catch (Exception ex)
                {
                    return _SendMessage(message.Browser, message.Body.Callback, ex);
                }
            });

        /// <summary>
        /// Same flow as the one-argument Try, but the awaited result becomes the reply's data.
        /// </summary>
        public static object Try<TArgs, TResult>(this INative.Message message, Func<TArgs, Task<TResult>> action) where TArgs : class
            => Mvx.IoCProvider.Resolve<Dispatcher>().Invoke(async () =>
            {
                try
                {
                    var args = JsonHelper.Deserialize<TArgs>(message.Body.Data);
                    if (args is null)
                        throw new NullReferenceException(nameof(args));

                    var result = await action(args).ConfigureAwait(false);

                    return _SendMessage<TResult>(message.Browser, message.Body.Callback, result);
                }
                catch (Exception ex)
                {
                    return _SendMessage(message.Browser, message.Body.Callback, ex);
                }
            });

        /// <summary>
        /// Handlers without arguments still need Data that deserializes to a non-null EmptyConfig,
        /// or the page receives an error reply.
        /// </summary>
        public static object Try(this INative.Message message, Func<Task> action)
            => Try<EmptyConfig>(message, async _ => await action());

        public static object Try<TResult>(this INative.Message message, Func<Task<TResult>> action)
            => Try<EmptyConfig, TResult>(message, async _ => await action());

        /// <summary>
        /// A handler typed to return a value has that value sent back to the page.
        /// </summary>
        public static object Try<TArgs>(this INative.Message message, Func<TArgs, Task<object>> action) where TArgs : class
            => Try<TArgs, object>(message, action);

        /// <summary>
        /// Run and SafeExecute only forward to the parameterless Try, and SafeExecute ignores its
        /// native instance.
        /// </summary>
        public static object Run(this INative.Message message, Func<Task> action)
            => Try(message, action);

        public static object SafeExecute(this INative native, INative.Message message, Func<Task> action)
            => Try(message, action);

        /// <summary>
        /// Argument type with no members, used when a handler takes no input.
        /// </summary>
        public record EmptyConfig;

        public static void HandleMessage(this IBrowserHost browser, string json)
        {
            // A null result is not stopped here; the overload below reports it to the callback
            // named Null.
            var body = JsonHelper.Deserialize<INative.Body>(json)!;

            browser.HandleMessage(body);
        }

        public static void HandleMessage(this IBrowserHost browser, INative.Body body)
        {
            // Stays "Null" when the body is null, so that error goes to a JavaScript function of
            // that name.
            var callback = "Null";

            try
            {
                if (body is null)
                    throw new NullReferenceException(nameof(body));

                callback = body.Callback;
                var message = new INative.Message(browser, body);

                // With three segments, the first picks the provider, the second is read from it,
                // and the third is the method name. With one segment, Take(-1) yields nothing, so
                // that single name selects the provider and also names the method on it. An
                // unknown provider makes the map indexer throw, and the error is sent back.
                var splitResult = body.Name.Split('.')
                                           .Select(StringHelper.ToPascalCase)
                                           .ToList();
                var first = splitResult.First();
                var last = splitResult.Last();
                var current = ProvidersMap[first];

                current = splitResult.Skip(1)
                                     .Take(splitResult.Count - 2)
                                     .Aggregate(current, (current, propertyName) => current is IDictionary dictionary
                                         ? dictionary[propertyName]
                                         : GetPublicPropertyValue(current, propertyName));

                // If the walk ends at null, no method runs and the page gets no reply.
                if (current is not null)
                {
                    // Matches only a public instance method whose single parameter is an
                    // INative.Message.
                    var method = current.GetType().GetMethod(last,
                                     BindingFlags.Public | BindingFlags.Instance,
                                     null,
                                     new[] { typeof(INative.Message) },
                                     null)
                                 ?? throw new MissingMethodException(current.GetType().Name, last);

                    // The method's return value is dropped, so any reply comes from the Try
                    // helpers it calls. An exception it throws arrives wrapped by reflection, and
                    // the wrapper's message is what gets reported.
                    method.Invoke(current, new object[] { message });
                }
            }
            catch (Exception ex)
            {
                _SendMessage(browser, callback, ex);
            }
        }

        /// <summary>
        /// Returns null for a null target, a missing public instance property or an indexer, and
        /// never throws for these cases.
        /// </summary>
        private static object? GetPublicPropertyValue(object? target, string propertyName)
        {
            var property = target?.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
            if (property is null || property.GetIndexParameters().Length != 0)
                return null;

            return property.GetValue(target);
        }
    }
}
