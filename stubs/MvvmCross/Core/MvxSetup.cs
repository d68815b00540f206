// Stand-in for MvvmCross: the setup that makes the IoC container and registers the framework's
// services (view model loader, navigation, views container, view dispatcher, plug-ins, application).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Logging;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.Plugin;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Core
{
    public interface IMvxSetup
    {
        void InitializePrimary();

        void InitializeSecondary();

        IEnumerable<Assembly> GetViewAssemblies();

        IEnumerable<Assembly> GetViewModelAssemblies();
    }

    public abstract class MvxSetup : IMvxSetup
    {
        private static Type _registeredSetupType;
        private static Assembly[] _viewAssemblies;

        protected IMvxIoCProvider IocProvider { get; private set; }

        public static void RegisterSetupType<TMvxSetup>(params Assembly[] assemblies) where TMvxSetup : MvxSetup, new()
        {
            _registeredSetupType = typeof(TMvxSetup);
            _viewAssemblies = assemblies;
        }

        /// <summary>
        /// A new setup of the type that <see cref="RegisterSetupType{TMvxSetup}"/> named.
        /// </summary>
        public static MvxSetup Instance()
        {
            if (_registeredSetupType == null)
                throw new InvalidOperationException("No setup type registered; call RegisterSetupType first");
            return (MvxSetup)Activator.CreateInstance(_registeredSetupType);
        }

        public static TMvxSetup Instance<TMvxSetup>() where TMvxSetup : MvxSetup => (TMvxSetup)Instance();

        /// <summary>
        /// Makes the IoC container and registers the logging and default services.
        /// </summary>
        public virtual void InitializePrimary()
        {
            IocProvider = MvxIoCProvider.Initialize();
            IocProvider.RegisterSingleton(IocProvider);
            IocProvider.RegisterSingleton<IMvxSetup>(this);

            InitializeLoggingServices();
            RegisterDefaultSetupDependencies(IocProvider);
        }

        /// <summary>
        /// Registers the plug-in manager, application, views container and view dispatcher, loads the
        /// plug-ins and initializes the application.
        /// </summary>
        public virtual void InitializeSecondary()
        {
            // Only these services are registered here, whereas the MvvmCross setup also registers
            // others, such as a view model type finder and a navigation serializer.
            var pluginManager = new MvxPluginManager();
            IocProvider.RegisterSingleton<IMvxPluginManager>(pluginManager);

            var app = CreateApp(IocProvider);
            IocProvider.RegisterSingleton(app);

            var viewsContainer = CreateViewsContainer();
            IocProvider.RegisterSingleton(viewsContainer);
            FillViewsContainer(viewsContainer);

            var viewDispatcher = CreateViewDispatcher();
            IocProvider.RegisterSingleton(viewDispatcher);
            IocProvider.RegisterSingleton<Base.IMvxMainThreadAsyncDispatcher>(viewDispatcher);

            LoadPlugins(pluginManager);
            app.Initialize();
            InitializeLastChance(IocProvider);
        }

        protected virtual void InitializeLoggingServices()
        {
            var loggerFactory = CreateLogFactory();
            if (loggerFactory != null)
            {
                IocProvider.RegisterSingleton(loggerFactory);
                var provider = CreateLogProvider();
                if (provider != null)
                    IocProvider.RegisterSingleton(provider);
                IocProvider.RegisterSingleton<IMvxLog>(new MvxLog(loggerFactory.CreateLogger("MvvmCross")));
            }
        }

        protected virtual ILoggerFactory CreateLogFactory() => null;

        protected virtual ILoggerProvider CreateLogProvider() => null;

        protected virtual void RegisterDefaultSetupDependencies(IMvxIoCProvider iocProvider)
        {
            iocProvider.LazyConstructAndRegisterSingleton<IMvxViewModelLoader, MvxViewModelLoader>();
            iocProvider.LazyConstructAndRegisterSingleton<IMvxNavigationService, IMvxViewModelLoader, IMvxViewDispatcher, IMvxIoCProvider>(
                (loader, dispatcher, provider) => new MvxNavigationService(loader, dispatcher, provider));
        }

        protected abstract IMvxApplication CreateApp(IMvxIoCProvider iocProvider);

        protected virtual IMvxViewsContainer CreateViewsContainer() => new MvxViewsContainer();

        protected virtual IMvxViewDispatcher CreateViewDispatcher() => new MvxViewDispatcher();

        public virtual IEnumerable<Assembly> GetViewAssemblies() => _viewAssemblies ?? new[] { GetType().Assembly };

        /// <summary>
        /// Here the setup's own assembly is used, while MvvmCross takes the assembly of the
        /// registered IMvxApplication.
        /// </summary>
        public virtual IEnumerable<Assembly> GetViewModelAssemblies() => new[] { GetType().Assembly };

        public virtual void LoadPlugins(IMvxPluginManager pluginManager)
        {
        }

        protected virtual void InitializeLastChance(IMvxIoCProvider iocProvider)
        {
        }

        /// <summary>
        /// Pairs each view of the view assemblies with its view model: the type argument of its
        /// IMvxView&lt;TViewModel&gt;, else by name (FooView or Foo shows FooViewModel).
        /// </summary>
        protected virtual void FillViewsContainer(IMvxViewsContainer container)
        {
            var viewModelsByName = GetViewModelAssemblies()
                .SelectMany(LoadableTypes)
                .Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && typeof(IMvxViewModel).IsAssignableFrom(t))
                .GroupBy(t => t.Name)
                .ToDictionary(g => g.Key, g => g.First());

            var viewTypes = GetViewAssemblies()
                .SelectMany(LoadableTypes)
                .Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && typeof(IMvxView).IsAssignableFrom(t));

            foreach (var viewType in viewTypes)
            {
                var viewModelType = viewType.GetInterfaces()
                    .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IMvxView<>))
                    .Select(i => i.GetGenericArguments()[0])
                    .FirstOrDefault(t => !t.IsAbstract && !t.IsInterface);

                if (viewModelType == null)
                {
                    var name = viewType.Name.EndsWith("View", StringComparison.Ordinal)
                        ? viewType.Name.Substring(0, viewType.Name.Length - "View".Length)
                        : viewType.Name;
                    viewModelsByName.TryGetValue(name + "ViewModel", out viewModelType);
                }

                if (viewModelType != null)
                    container.Add(viewModelType, viewType);
            }
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            if (assembly == null || assembly.IsDynamic)
                return Enumerable.Empty<Type>();
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }
    }

    public static class MvxSetupExtensions
    {
        /// <summary>
        /// Names the setup type that the platform's setup singleton makes; the assemblies (with the
        /// platform application's own) are where views are looked for by default.
        /// </summary>
        public static void RegisterSetupType<TMvxSetup>(this object platformApplication, params Assembly[] assemblies)
            where TMvxSetup : MvxSetup, new()
        {
            var all = new[] { platformApplication.GetType().Assembly }.Union(assemblies ?? Array.Empty<Assembly>()).ToArray();
            MvxSetup.RegisterSetupType<TMvxSetup>(all);
        }
    }
}
