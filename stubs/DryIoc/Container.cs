// Stand-in for DryIoc: a small container that registers types and instances, resolves them with
// constructor injection, builds unregistered concrete types when the rules allow it, and follows the
// rule for registering a service again.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace DryIoc
{
    public interface IContainer
    {
        Rules Rules { get; }

        void Register(Type serviceType, Type implementationType, IfAlreadyRegistered? ifAlreadyRegistered = null);

        void RegisterInstance(Type serviceType, object instance, IfAlreadyRegistered? ifAlreadyRegistered = null);

        object Resolve(Type serviceType);

        /// <summary>
        /// Builds implementationType (registered or not) through its constructor, taking parameter
        /// values from made where it gives them.
        /// </summary>
        object New(Type implementationType, Made made);
    }

    public class ContainerException : InvalidOperationException
    {
        public ContainerException(string message) : base(message)
        {
        }
    }

    public class Container : IContainer
    {
        private readonly Dictionary<Type, List<Func<Container, object>>> registrations = new Dictionary<Type, List<Func<Container, object>>>();

        // The types being built on this thread, to stop a type that depends on itself.
        private readonly ThreadLocal<HashSet<Type>> resolvingOnThread = new ThreadLocal<HashSet<Type>>(() => new HashSet<Type>());

        private HashSet<Type> resolving => resolvingOnThread.Value;

        public Container() : this(Rules.Default)
        {
        }

        public Container(Rules rules)
        {
            Rules = rules ?? Rules.Default;
            // the container resolves itself, as a constructor parameter of the types it builds
            registrations[typeof(IContainer)] = new List<Func<Container, object>> { container => container };
        }

        public Rules Rules { get; }

        public void Register(Type serviceType, Type implementationType, IfAlreadyRegistered? ifAlreadyRegistered = null)
        {
            if (implementationType.IsAbstract || !serviceType.IsAssignableFrom(implementationType))
            {
                throw new ContainerException($"{implementationType} cannot be registered as {serviceType}.");
            }
            Add(serviceType, container => container.Construct(implementationType, null), ifAlreadyRegistered);
        }

        public void RegisterInstance(Type serviceType, object instance, IfAlreadyRegistered? ifAlreadyRegistered = null)
        {
            Add(serviceType, container => instance, ifAlreadyRegistered);
        }

        public object Resolve(Type serviceType)
        {
            Func<Container, object> factory = null;
            lock (registrations)
            {
                if (registrations.TryGetValue(serviceType, out var factories))
                {
                    if (factories.Count > 1)
                    {
                        throw new ContainerException($"{serviceType} has {factories.Count} registrations.");
                    }
                    factory = factories[0];
                }
            }
            if (factory != null)
            {
                return factory(this);
            }
            if (Rules.AutoConcreteTypeResolution && IsConcrete(serviceType))
            {
                return Construct(serviceType, null);
            }
            throw new ContainerException($"{serviceType} is not registered.");
        }

        public object New(Type implementationType, Made made) => Construct(implementationType, made?.Parameters);

        private void Add(Type serviceType, Func<Container, object> factory, IfAlreadyRegistered? ifAlreadyRegistered)
        {
            lock (registrations)
            {
                AddLocked(serviceType, factory, ifAlreadyRegistered);
            }
        }

        private void AddLocked(Type serviceType, Func<Container, object> factory, IfAlreadyRegistered? ifAlreadyRegistered)
        {
            if (!registrations.TryGetValue(serviceType, out var factories))
            {
                registrations[serviceType] = new List<Func<Container, object>> { factory };
                return;
            }
            switch (ifAlreadyRegistered ?? Rules.DefaultIfAlreadyRegistered)
            {
                case IfAlreadyRegistered.Throw:
                    throw new ContainerException($"{serviceType} is already registered.");
                case IfAlreadyRegistered.Keep:
                    return;
                case IfAlreadyRegistered.Replace:
                    factories.Clear();
                    factories.Add(factory);
                    return;
                default:
                    factories.Add(factory);
                    return;
            }
        }

        private bool IsRegistered(Type type)
        {
            lock (registrations)
            {
                return registrations.ContainsKey(type);
            }
        }

        private static bool IsConcrete(Type type) =>
            type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && type != typeof(string);

        private bool CanResolve(Type type) =>
            IsRegistered(type)
            || (Rules.AutoConcreteTypeResolution && IsConcrete(type) && !resolving.Contains(type) && SelectConstructor(type, null) != null);

        private ConstructorInfo SelectConstructor(Type type, ParameterSelector selector)
        {
            var constructors = type.GetConstructors();
            if (Rules.MefAttributedModel)
            {
                var importing = constructors.FirstOrDefault(c => c.IsDefined(typeof(ImportingConstructorAttribute), false));
                if (importing != null)
                {
                    return importing;
                }
            }
            if (Rules.Made.FactoryMethod != FactoryMethod.ConstructorWithResolvableArguments)
            {
                return constructors.Length == 1 ? constructors[0] : null;
            }
            resolving.Add(type);
            try
            {
                return constructors
                    .OrderByDescending(c => c.GetParameters().Length)
                    .FirstOrDefault(c => c.GetParameters().All(p => selector?.Invoke(p) != null || p.HasDefaultValue || CanResolve(p.ParameterType)));
            }
            finally
            {
                resolving.Remove(type);
            }
        }

        private object Construct(Type type, ParameterSelector selector)
        {
            if (resolving.Contains(type))
            {
                throw new ContainerException($"{type} depends on itself.");
            }
            var constructor = SelectConstructor(type, selector)
                ?? throw new ContainerException($"{type} has no constructor whose arguments can be resolved.");
            resolving.Add(type);
            try
            {
                var request = new Request(this, type);
                var arguments = constructor.GetParameters()
                    .Select(p => selector?.Invoke(p) is Func<Request, object> value ? value(request)
                        : !CanResolve(p.ParameterType) && p.HasDefaultValue ? p.DefaultValue
                        : Resolve(p.ParameterType))
                    .ToArray();
                var instance = constructor.Invoke(arguments);
                if (Rules.MefAttributedModel)
                {
                    // Only writable properties are filled here, and each by its property type
                    // alone. DryIoc's MEF attributed model also fills fields marked [Import], and
                    // it resolves an [Import] that names a contract by that contract name.
                    foreach (var property in type.GetProperties().Where(p => p.CanWrite && p.IsDefined(typeof(ImportAttribute), true)))
                    {
                        property.SetValue(instance, Resolve(property.PropertyType));
                    }
                }
                return instance;
            }
            finally
            {
                resolving.Remove(type);
            }
        }
    }

    /// <summary>
    /// The generic forms of the container's calls.
    /// </summary>
    public static class Registrator
    {
        public static void Register<TService, TImplementation>(this IContainer container, IfAlreadyRegistered? ifAlreadyRegistered = null)
            where TImplementation : TService =>
            container.Register(typeof(TService), typeof(TImplementation), ifAlreadyRegistered);

        public static void RegisterInstance<TService>(this IContainer container, TService instance, IfAlreadyRegistered? ifAlreadyRegistered = null) =>
            container.RegisterInstance(typeof(TService), instance, ifAlreadyRegistered);

        public static TService Resolve<TService>(this IContainer container) => (TService)container.Resolve(typeof(TService));

        public static T New<T>(this IContainer container, Made made = null) => (T)container.New(typeof(T), made);
    }
}
