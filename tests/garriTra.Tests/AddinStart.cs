using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using AddinExpress.MSO;
using garriTra.Core;
using garriTra.Models.Client.Session;
using garriTra.Models.Plugin;
using garriTra.Themes.Core.Controls.DialogWindows;
using garriTra.Themes.Extensions.Mvx.Presenters;
using garriTra.WebService;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Moq;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// Starts the add-in the way PowerPoint does, by its ProgId. WPF does not run here, so the
    /// container is made first and the add-in keeps it.
    /// </summary>
    internal static class AddinStart
    {
        /// <summary>
        /// Mono has no WPF: the start loads every type of garriTra.Client.dll, among them the browser
        /// view model with a field of WPF's Window, which Mono then marks unloadable; the client
        /// holds that view model in a field, so its layout is taken first.
        /// </summary>
        static AddinStart()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(garriTra.Client.Web.Client).TypeHandle);
        }

        /// <summary>
        /// A fresh container with the logger, the messenger and the given web client.
        /// </summary>
        public static IMvxIoCProvider NewContainer(IClient client)
        {
            MvxSingleton.ClearAllSingletons();
            var ioc = new ContainerKeepingClient();
            ioc.RegisterSingleton<ILogger>(NullLogger.Instance);
            ioc.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
            ioc.RegisterSingleton(client);
            return ioc;
        }

        /// <summary>
        /// The host's container, which the add-in uses as it is: once it holds a web client, the
        /// Core plug-in's own client is built but not registered over it.
        /// </summary>
        private sealed class ContainerKeepingClient : MvxIoCProvider, IMvxIoCProvider
        {
            private bool Keeps(Type type) => type == typeof(IClient) && CanResolve(type);

            public new TType ConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface =>
                Keeps(typeof(TInterface)) ? IoCConstruct<TType>() : base.ConstructAndRegisterSingleton<TInterface, TType>();

            public new void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class
            {
                if (!Keeps(typeof(TInterface)))
                    base.RegisterSingleton(theObject);
            }
        }

        /// <summary>
        /// A fresh container for a plug-in's view models: the logger, an add-in on the given
        /// PowerPoint and the dialog coordinators.
        /// </summary>
        public static IMvxIoCProvider NewPluginContainer(Application powerPoint = null)
        {
            MvxSingleton.ClearAllSingletons();
            var ioc = MvxIoCProvider.Initialize();
            ioc.RegisterSingleton<ILogger>(NullLogger.Instance);
            ioc.RegisterSingleton(AddinOn(powerPoint).Object);
            ioc.RegisterSingleton(new Mock<IDialogCoordinator>().Object);
            ioc.RegisterSingleton(new Mock<IDialogWindowCoordinator>().Object);
            return ioc;
        }

        /// <summary>
        /// An add-in whose every name for PowerPoint gives the given application.
        /// </summary>
        public static Mock<IAddin> AddinOn(Application powerPoint)
        {
            var addin = new Mock<IAddin>();
            foreach (var name in new Expression<Func<IAddin, Application>>[] { a => a.Application, a => a.App, a => a.PowerPoint, a => a.PowerPointApp, a => a.PowerpointApp, a => a.PpApp, a => a.ApplicationObject, a => a.Context })
                addin.Setup(name).Returns(powerPoint);
            return addin;
        }

        /// <summary>
        /// A blank first slide in a new presentation.
        /// </summary>
        public static Slide NewSlide(Application powerPoint) => powerPoint.Presentations.Add().Slides.Add(1, PpSlideLayout.ppLayoutBlank);

        /// <summary>
        /// The web client serves these ribbon buttons at the uri.
        /// </summary>
        public static void Serve(this Mock<IClient> client, string uri, params RibbonButton[] buttons) =>
            client.Setup(c => c.Request<Response<List<RibbonButton>>>(HttpMethod.Get, uri, It.IsAny<object>(), It.IsAny<CancellationToken>()))
                .ReturnsAsync(new Response<List<RibbonButton>>(200, "OK", new List<RibbonButton>(buttons)));

        public static RibbonButton Button(string label) =>
            new RibbonButton(label, null, label, null, null, null, null) { Name = new RibbonButton.LocalizedText(label) };

        /// <summary>
        /// The ribbon places the button in its group or menu, and its click and label go to the
        /// plug-in that declares them.
        /// </summary>
        public static void AssertRouted(ThisAddin addin, string id, string parent, Type plugin, string label)
        {
            var ribbon = XDocument.Parse(addin.GetCustomUI("Microsoft.PowerPoint.Presentation"));
            Assert.Equal(parent, (string)ribbon.Descendants().Single(e => (string)e.Attribute("id") == id).Parent.Attribute("id"));
            object target = null;
            var method = "OnAction";
            addin.OnCallEvent(id, null, null, ref target, ref method);
            Assert.IsType(plugin, target);
            Assert.Equal(id + "_OnAction", method);
            Assert.Equal(label, addin.GetLabel(new RibbonControl(id)));
        }

        /// <summary>
        /// The ribbon's controls that are shown.
        /// </summary>
        public static List<XElement> ShownControls(ThisAddin addin) =>
            XDocument.Parse(addin.GetCustomUI("Microsoft.PowerPoint.Presentation")).Descendants()
                .Where(e => e.Attribute("id") != null && addin.GetVisible(new RibbonControl((string) e.Attribute("id")))).ToList();

        /// <summary>
        /// The shown controls that ask for a picture and get none from the plug-in that serves them
        /// (the MEF plug-ins' buttons are served by no plug-in here: their host needs WPF).
        /// </summary>
        public static IEnumerable<string> ShownWithoutImage(ThisAddin addin) =>
            ShownControls(addin).Where(e => e.Attribute("getImage") != null)
                .Select(e => (string) e.Attribute("id")).Where(id => Serves(addin, id) && addin.GetImage(new RibbonControl(id)) == null);

        private static bool Serves(ThisAddin addin, string id)
        {
            object target = null;
            var method = "OnAction";
            addin.OnCallEvent(id, null, null, ref target, ref method);
            return target != null;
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
        /// the windows the plug-ins ask for (WPF windows cannot open here) and mocked dialog
        /// coordinators.
        /// </summary>
        public static async Task<(ThisAddin Addin, Mock<IMvxNavigationService> Navigation)> StartWithNavigationAsync(object powerPoint)
        {
            var ioc = NewContainer(new Mock<IClient>().Object);
            var navigation = new Mock<IMvxNavigationService>();
            ioc.RegisterSingleton(navigation.Object);
            ioc.RegisterSingleton(new Mock<MahApps.Metro.Controls.Dialogs.IDialogCoordinator>().Object);
            ioc.RegisterSingleton(new Mock<garriTra.Themes.Core.Controls.DialogWindows.IDialogWindowCoordinator>().Object);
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

        /// <summary>
        /// The stand-in web service on a free port of this machine, serving its own data.
        /// </summary>
        /// <summary>
        /// The client's settings (037's Properties.Settings), whose OverriddenHost names the web service.
        /// </summary>
        public static System.Configuration.ApplicationSettingsBase ClientSettings =>
            (System.Configuration.ApplicationSettingsBase) typeof(garriTra.Client.Web.Client).Assembly
                .GetType("garriTra.Client.Properties.Settings").GetProperty("Default").GetValue(null);

        /// <summary>
        /// Starts the add-in in a new container with no client of its own (the Core plug-in registers
        /// 037's), the client's OverriddenHost pointed at <paramref name="server"/> while it starts.
        /// </summary>
        public static Task<ThisAddin> StartOnServerAsync(WebServer server, Action<IMvxIoCProvider> register = null) =>
            StartOnAddressAsync(server.BaseAddress, register);

        /// <summary>
        /// Starts the add-in as above, the client's OverriddenHost pointed at <paramref name="address"/>.
        /// </summary>
        public static async Task<ThisAddin> StartOnAddressAsync(string address, Action<IMvxIoCProvider> register = null)
        {
            MvxSingleton.ClearAllSingletons();
            var ioc = MvxIoCProvider.Initialize();
            ioc.RegisterSingleton<ILogger>(NullLogger.Instance);
            ioc.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
            ioc.RegisterSingleton(new Mock<IMvxNavigationService>().Object);
            RegisterPresenterWithoutWindows(ioc);
            register?.Invoke(ioc);
            ClientSettings["OverriddenHost"] = address;
            try
            {
                return await StartAsync(new ApplicationClass());
            }
            finally
            {
                ClientSettings["OverriddenHost"] = "";
            }
        }

        public static WebServer StartWebServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();
            var server = new WebServer(port, ServiceData.Load(ServiceData.DefaultFile));
            server.Start();
            return server;
        }

        /// <summary>
        /// Starts the add-in on a new PowerPoint, in a fresh container with the given web client.
        /// </summary>
        public static Task<ThisAddin> StartAsync(IClient client)
        {
            NewContainer(client);
            return StartAsync(new ApplicationClass());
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
