/*
 * Extends the MvvmCross WPF setup with this library's own pieces: its navigation service, its view
 * presenter (also published in the container), view and view-model assembly scanning, the
 * Messenger plugin, and logging. Logging comes from MetroMvxLogger, whose static NLog
 * configuration is triggered the first time the setup asks for the log factory.
 */
namespace garriTra.Themes.Extensions.Mvx.Core 
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Controls;
    using MvvmCross.IoC;
    using MvvmCross.Navigation;
    using MvvmCross.Plugin;
    using MvvmCross.Platforms.Wpf.Core;
    using MvvmCross.Platforms.Wpf.Presenters;
    using MvvmCross.ViewModels;
    using MvvmCross.Views;
    using Navigation;
    using Presenters;

    public class MetroMvxWpfSetup<TApplication> : MvxWpfSetup<TApplication> where TApplication : class, MvvmCross.ViewModels.IMvxApplication, new() 
    {
        protected override void RegisterDefaultSetupDependencies(IMvxIoCProvider iocProvider) 
        {
            base.RegisterDefaultSetupDependencies(iocProvider);
            // Registered after the base defaults, so this lazy singleton takes the
            // navigation-service slot. It is constructed on first resolve from the loader,
            // dispatcher and provider.
            iocProvider.LazyConstructAndRegisterSingleton<IMvxNavigationService, IMvxViewModelLoader, IMvxViewDispatcher, IMvxIoCProvider>((mvxViewModelLoader, mvxViewDispatcher, mvxIoCProvider) =>
                new MetroMvxNavigationService(mvxViewModelLoader, mvxViewDispatcher, mvxIoCProvider));
        }

        protected override IMvxWpfViewPresenter CreateViewPresenter(ContentControl root) 
        {
            var presenter = new MetroMvxWpfViewPresenter();
            // Registering the same instance the setup returns lets other code resolve the
            // presenter that MvvmCross actually uses.
            MvvmCross.Mvx.IoCProvider.RegisterSingleton<IMetroMvxWpfViewPresenter>(presenter);
            return presenter;
        }

        public override IEnumerable<Assembly> GetViewAssemblies() 
        {
            // Views are scanned in this library's assembly and in the assemblies the application
            // registered the setup with (a program's own views among them).
            return new[] { typeof(MetroMvxWpfSetup<TApplication>).Assembly }.Union(base.GetViewAssemblies());
        }

        public override IEnumerable<Assembly> GetViewModelAssemblies() 
        {
            // View models are scanned only in this library's assembly, unlike views.
            return new[] { typeof(MetroMvxWpfSetup<TApplication>).Assembly };
        }

        public override void LoadPlugins(IMvxPluginManager pluginManager) 
        {
            base.LoadPlugins(pluginManager);
            pluginManager.EnsurePluginLoaded<MvvmCross.Plugin.Messenger.Plugin>(false);
        }

        protected override Microsoft.Extensions.Logging.ILoggerFactory CreateLogFactory() 
        {
            // Reading Logger runs MetroMvxLogger's static constructor, so NLog is configured
            // before the factory is returned and the logger is registered in the container.
            MvvmCross.Mvx.IoCProvider.RegisterSingleton(MetroMvxLogger.Logger);
            return MetroMvxLogger.GetLoggerFactory();
        }

        protected override Microsoft.Extensions.Logging.ILoggerProvider CreateLogProvider() 
        {
            return MetroMvxLogger.GetLoggerProvider();
        }
    }
}
