// Stand-in for MvvmCross: a small working IoC container (singletons, lazy singletons, types and
// factories; constructor injection picks the greediest constructor whose parameters resolve).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.Base;

namespace MvvmCross.IoC
{
    public class MvxIoCProvider : MvxSingleton<IMvxIoCProvider>, IMvxIoCProvider
    {
        private interface IResolver
        {
            object Resolve(MvxIoCProvider provider);
        }

        /// <summary>The same object every time.</summary>
        private sealed class SingletonResolver : IResolver
        {
            private readonly object _instance;
            public SingletonResolver(object instance) => _instance = instance;
            public object Resolve(MvxIoCProvider provider) => _instance;
        }

        /// <summary>Made on first resolve, then the same object.</summary>
        private sealed class LazySingletonResolver : IResolver
        {
            private readonly Func<object> _constructor;
            private readonly object _lock = new object();
            private object _instance;
            private bool _made;
            public LazySingletonResolver(Func<object> constructor) => _constructor = constructor;

            public object Resolve(MvxIoCProvider provider)
            {
                lock (_lock)
                {
                    if (!_made)
                    {
                        _instance = _constructor();
                        _made = true;
                    }
                    return _instance;
                }
            }
        }

        /// <summary>A new object every time, from a factory.</summary>
        private sealed class FactoryResolver : IResolver
        {
            private readonly Func<object> _constructor;
            public FactoryResolver(Func<object> constructor) => _constructor = constructor;
            public object Resolve(MvxIoCProvider provider) => _constructor();
        }

        /// <summary>A new object every time, of a type built by constructor injection.</summary>
        private sealed class ConstructingResolver : IResolver
        {
            private readonly Type _type;
            public ConstructingResolver(Type type) => _type = type;
            public object Resolve(MvxIoCProvider provider) => provider.IoCConstruct(_type);
        }

        private readonly Dictionary<Type, IResolver> _resolvers = new Dictionary<Type, IResolver>();
        private readonly object _lock = new object();

        [ThreadStatic]
        private static HashSet<Type> _constructing;

        protected MvxIoCProvider()
        {
        }

        /// <summary>
        /// Makes the container that <see cref="Mvx.IoCProvider"/> hands out, once; later calls return the same one.
        /// </summary>
        public static IMvxIoCProvider Initialize()
        {
            if (Instance is MvxIoCProvider existing)
                return existing;
            return new MvxIoCProvider();
        }

        #region Resolving

        public bool CanResolve<T>() where T : class => CanResolve(typeof(T));

        public bool CanResolve(Type type)
        {
            lock (_lock)
            {
                return _resolvers.ContainsKey(type);
            }
        }

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public object Resolve(Type type)
        {
            if (!TryGetResolver(type, out var resolver))
                throw new MvxIoCResolveException("Failed to resolve type {0}", type.FullName);
            return resolver.Resolve(this);
        }

        public bool TryResolve<T>(out T resolved) where T : class
        {
            var found = TryResolve(typeof(T), out var item);
            resolved = item as T;
            return found && resolved != null;
        }

        public bool TryResolve(Type type, out object resolved)
        {
            resolved = null;
            if (!TryGetResolver(type, out var resolver))
                return false;
            resolved = resolver.Resolve(this);
            return resolved != null;
        }

        /// <summary>
        /// The lookup is by exact type only, so a registration of an open generic type does not
        /// resolve its closed forms as it does in MvvmCross.
        /// </summary>
        private bool TryGetResolver(Type type, out IResolver resolver)
        {
            lock (_lock)
            {
                return _resolvers.TryGetValue(type, out resolver);
            }
        }

        #endregion Resolving

        #region Constructing

        public T IoCConstruct<T>() where T : class => (T)IoCConstruct(typeof(T));

        /// <summary>
        /// Builds the type with its public constructor of most parameters whose parameters all resolve
        /// (a parameter with a default value may stay unresolved and takes that value).
        /// </summary>
        public object IoCConstruct(Type type)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            if (type.IsAbstract || type.IsInterface)
                throw new MvxIoCResolveException("Cannot construct abstract type {0}", type.FullName);

            _constructing ??= new HashSet<Type>();
            if (!_constructing.Add(type))
                throw new MvxIoCResolveException("Circular dependency while constructing {0}", type.FullName);
            try
            {
                // If the greediest constructor cannot be filled, this loop falls back to
                // constructors with fewer parameters, whereas MvvmCross uses only the constructor
                // with the most parameters.
                var constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public)
                                       .OrderByDescending(c => c.GetParameters().Length);
                foreach (var constructor in constructors)
                {
                    if (TryGetParameterValues(constructor, out var values))
                    {
                        try
                        {
                            return constructor.Invoke(values);
                        }
                        catch (TargetInvocationException ex)
                        {
                            throw new MvxIoCResolveException(ex.InnerException ?? ex, "Failed to construct {0}", type.FullName);
                        }
                    }
                }
                throw new MvxIoCResolveException("Failed to construct {0}: no constructor whose parameters all resolve", type.FullName);
            }
            finally
            {
                _constructing.Remove(type);
            }
        }

        private bool TryGetParameterValues(ConstructorInfo constructor, out object[] values)
        {
            var parameters = constructor.GetParameters();
            values = new object[parameters.Length];
            for (var i = 0; i < parameters.Length; i++)
            {
                var parameter = parameters[i];
                if (CanResolve(parameter.ParameterType))
                {
                    values[i] = Resolve(parameter.ParameterType);
                }
                else if (parameter.HasDefaultValue)
                {
                    values[i] = parameter.DefaultValue;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        #endregion Constructing

        #region Registering

        private void Register(Type type, IResolver resolver)
        {
            lock (_lock)
            {
                _resolvers[type] = resolver;
            }
        }

        public void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom
            => RegisterType(typeof(TFrom), typeof(TTo));

        public void RegisterType<TInterface>(Func<TInterface> constructor) where TInterface : class
            => Register(typeof(TInterface), new FactoryResolver(constructor));

        public void RegisterType(Type tFrom, Type tTo)
            => Register(tFrom, new ConstructingResolver(tTo));

        public void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class
            => RegisterSingleton(typeof(TInterface), theObject);

        public void RegisterSingleton<TInterface>(Func<TInterface> theConstructor) where TInterface : class
            => Register(typeof(TInterface), new LazySingletonResolver(theConstructor));

        public void RegisterSingleton(Type tInterface, object theObject)
            => Register(tInterface, new SingletonResolver(theObject));

        public void RegisterSingleton(Type tInterface, Func<object> theConstructor)
            => Register(tInterface, new LazySingletonResolver(theConstructor));

        public TType ConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            var instance = (TType)IoCConstruct(typeof(TType));
            RegisterSingleton<TInterface>(instance);
            return instance;
        }

        public void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => Register(typeof(TInterface), new LazySingletonResolver(() => IoCConstruct(typeof(TType))));

        public void LazyConstructAndRegisterSingleton<TInterface>(Func<TInterface> constructor) where TInterface : class
            => Register(typeof(TInterface), new LazySingletonResolver(constructor));

        public void LazyConstructAndRegisterSingleton<TInterface, TParameter1, TParameter2, TParameter3>(Func<TParameter1, TParameter2, TParameter3, TInterface> constructor)
            where TInterface : class where TParameter1 : class where TParameter2 : class where TParameter3 : class
            => Register(typeof(TInterface), new LazySingletonResolver(() => constructor(Resolve<TParameter1>(), Resolve<TParameter2>(), Resolve<TParameter3>())));

        #endregion Registering

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                lock (_lock)
                {
                    _resolvers.Clear();
                }
            }
            base.Dispose(isDisposing);
        }
    }
}
