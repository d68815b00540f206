using System.Collections.Generic;
using System.Threading.Tasks;
using AddinExpress.MSO;
using garriTra.Core;
using garriTra.Models.Client.Session;
using garriTra.Themes.Extensions.Mvx.Presenters;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Office.Core;
using Moq;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;

namespace garriTra.Tests
{
    /// <summary>
    /// Starts the add-in the way PowerPoint does, by its ProgId. WPF does not run here, so the
    /// container is made first and the add-in keeps it.
    /// </summary>
    internal static class AddinStart
    {
        /// <summary>
        /// A fresh container with the logger, the messenger and the given web client.
        /// </summary>
        public static IMvxIoCProvider NewContainer(IClient client)
        {
            MvxSingleton.ClearAllSingletons();
            var ioc = MvxIoCProvider.Initialize();
            ioc.RegisterSingleton<ILogger>(NullLogger.Instance);
            ioc.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
            ioc.RegisterSingleton(client);
            return ioc;
        }

        /// <summary>
        /// A presenter with no window open, for plug-ins that close their windows at shut-down.
        /// </summary>
        public static void RegisterPresenterWithoutWindows(IMvxIoCProvider ioc)
        {
            var presenter = new Mock<IMetroMvxWpfViewPresenter>();
            presenter.Setup(p => p.HWndViews).Returns(new List<IHWndView>());
            ioc.RegisterSingleton(presenter.Object);
        }

        /// <summary>
        /// Starts the add-in on <paramref name="powerPoint"/> with a navigation service that records
        /// the windows the plug-ins ask for (WPF windows cannot open here).
        /// </summary>
        public static async Task<(ThisAddin Addin, Mock<IMvxNavigationService> Navigation)> StartWithNavigationAsync(object powerPoint)
        {
            var ioc = NewContainer(new Mock<IClient>().Object);
            var navigation = new Mock<IMvxNavigationService>();
            ioc.RegisterSingleton(navigation.Object);
            RegisterPresenterWithoutWindows(ioc);
            return (await StartAsync(powerPoint), navigation);
        }

        public static async Task<ThisAddin> StartAsync(object powerPoint)
        {
            var addin = (ThisAddin)ADXAddinModule.CreateFromProgId(ThisAddinRegistry.ProgId, typeof(ThisAddin).Assembly);
            addin.ConnectToHost(powerPoint);
            await addin.Started;
            return addin;
        }
    }

    internal sealed class RibbonControl : IRibbonControl
    {
        public RibbonControl(string id) => Id = id;

        public string Id { get; }

        public object Context => null;

        public string Tag => null;
    }
}
