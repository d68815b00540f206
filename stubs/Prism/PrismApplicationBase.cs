// Stand-in for Prism.PrismApplicationBase (Prism.Wpf): on start-up the application creates its
// container, registers the event aggregator and the application's own types, then creates the shell
// window and shows it when there is one.
using System.Windows;
using Prism.Events;
using Prism.Ioc;

namespace Prism
{
    public abstract class PrismApplicationBase : Application
    {
        public IContainerProvider Container => _containerExtension;

        private IContainerExtension _containerExtension;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            _containerExtension = CreateContainerExtension();
            if (!_containerExtension.IsRegistered(typeof(IEventAggregator)))
                _containerExtension.RegisterInstance(typeof(IEventAggregator), new EventAggregator());
            RegisterTypes(_containerExtension);
            _containerExtension.FinalizeExtension();
            var shell = CreateShell();
            if (shell != null)
            {
                MainWindow = shell;
                shell.Show();
            }
        }

        protected abstract IContainerExtension CreateContainerExtension();

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract Window CreateShell();
    }
}
