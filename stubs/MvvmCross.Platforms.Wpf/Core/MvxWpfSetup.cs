// Stand-in for MvvmCross.Platforms.Wpf: the WPF setup: the presenter (over a root control), the
// views container that loads WPF views, and the UI-thread view dispatcher.
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Threading;
using MvvmCross.Core;
using MvvmCross.IoC;
using MvvmCross.Platforms.Wpf.Presenters;
using MvvmCross.Platforms.Wpf.Views;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Wpf.Core
{
    public abstract class MvxWpfSetup : MvxSetup
    {
        private Dispatcher _uiThreadDispatcher;
        private ContentControl _root;
        private IMvxWpfViewPresenter _presenter;

        public virtual void PlatformInitialize(Dispatcher uiThreadDispatcher, ContentControl root)
        {
            _uiThreadDispatcher = uiThreadDispatcher;
            _root = root;
        }

        /// <summary>
        /// Made on first use (after the IoC container) and registered as IMvxWpfViewPresenter and IMvxViewPresenter.
        /// </summary>
        protected IMvxWpfViewPresenter Presenter
        {
            get
            {
                if (_presenter == null)
                {
                    _presenter = CreateViewPresenter(_root);
                    Mvx.IoCProvider.RegisterSingleton(_presenter);
                    Mvx.IoCProvider.RegisterSingleton<IMvxViewPresenter>(_presenter);
                }
                return _presenter;
            }
        }

        protected virtual IMvxWpfViewPresenter CreateViewPresenter(ContentControl root)
        {
            return new MvxWpfViewPresenter(root);
        }

        protected override IMvxViewsContainer CreateViewsContainer()
        {
            var container = new MvxWpfViewsContainer();
            Mvx.IoCProvider.RegisterSingleton<IMvxWpfViewLoader>(container);
            return container;
        }

        protected override IMvxViewDispatcher CreateViewDispatcher()
        {
            return new MvxWpfViewDispatcher(_uiThreadDispatcher ?? Dispatcher.CurrentDispatcher, Presenter);
        }
    }

    public class MvxWpfSetup<TApplication> : MvxWpfSetup
        where TApplication : class, IMvxApplication, new()
    {
        protected override IMvxApplication CreateApp(IMvxIoCProvider iocProvider) => iocProvider.IoCConstruct<TApplication>();

        public override IEnumerable<Assembly> GetViewModelAssemblies() => new[] { typeof(TApplication).GetTypeInfo().Assembly };
    }
}
