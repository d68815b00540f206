// Stand-in for AddinExpress.MSO.2005 (Add-in Express): the add-in module, ADXAddinModule.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace AddinExpress.MSO
{
    public delegate void ADXRibbonBeforeCreate_EventHandler(object sender, string ribbonId);

    public delegate void ADXRibbonLoaded_EventHandler(object sender, IRibbonUI ribbon);

    public delegate void ADXKeyDown_EventHandler(object sender, ADXKeyDownEventArgs e);

    /// <summary>
    /// The add-in module: the component an Office host loads. The add-in derives from it, handles
    /// its start-up and shut-down events and reads the host application from it.
    ///
    /// Host entry points of this stand-in (there is no Office to load the module here, so a host
    /// program plays Office's part and calls these):
    /// <list type="bullet">
    /// <item><see cref="CreateFromProgId"/>(progId, assemblies): creates the add-in module
    /// registered under a ProgId, as Office does when it loads a COM add-in.</item>
    /// <item><see cref="ConnectToHost"/>(application): connects the module to an application object
    /// and starts it: AddinBeforeInitialize, AddinInitialize, OnRibbonBeforeCreate, OnRibbonLoaded,
    /// AddinStartupComplete, in that order.</item>
    /// <item><see cref="DisconnectFromHost"/>(): shuts it down: AddinBeforeFinalize, AddinFinalize,
    /// then drops the application.</item>
    /// <item><see cref="SendKeyDown"/>(e): hands a key press in the host to OnKeyDown and tells
    /// whether a handler took it.</item>
    /// </list>
    /// </summary>
    public class ADXAddinModule : Component, Extensibility.IDTExtensibility2
    {
        private readonly CTPFactory _ctpFactory = new CTPFactory();

        public ADXAddinModule()
        {
        }

        public ADXAddinModule(IContainer container) : this()
        {
            container?.Add(this);
        }

        /// <summary>The host's application object; null while the module is not connected.</summary>
        public object HostApplication { get; private set; }

        /// <summary>The host's name, as the application object gives it.</summary>
        public string HostName { get; private set; }

        /// <summary>The host's version text, for example "16.0".</summary>
        public string HostVersion { get; private set; }

        /// <summary>The major number of <see cref="HostVersion"/>; 0 when it cannot be read.</summary>
        public int HostMajorVersion { get; private set; }

        /// <summary>Creates custom task panes for the host's windows.</summary>
        public ICTPFactory CTPFactory => _ctpFactory;

        /// <summary>The ribbon handed out in OnRibbonLoaded; null before it.</summary>
        public IRibbonUI RibbonUI { get; private set; }

        /// <summary>True between ConnectToHost and DisconnectFromHost.</summary>
        public bool IsConnected { get; private set; }

        /// <summary>The module connected last (its task panes take their host from it); null when none is.</summary>
        internal static ADXAddinModule Connected { get; private set; }

        public event EventHandler AddinBeforeInitialize;

        public event EventHandler AddinInitialize;

        public event ADXRibbonBeforeCreate_EventHandler OnRibbonBeforeCreate;

        public event ADXRibbonLoaded_EventHandler OnRibbonLoaded;

        public event EventHandler AddinStartupComplete;

        public event EventHandler AddinBeforeFinalize;

        public event EventHandler AddinFinalize;

        public event ADXKeyDown_EventHandler OnKeyDown;

        /// <summary>
        /// Host entry point: creates the add-in module whose class carries the ProgId
        /// <paramref name="progId"/>, found in <paramref name="assemblies"/> or, when none are
        /// given, in the assemblies loaded.
        /// </summary>
        public static ADXAddinModule CreateFromProgId(string progId, params Assembly[] assemblies)
        {
            if (string.IsNullOrEmpty(progId))
            {
                throw new ArgumentException("A ProgId is required.", nameof(progId));
            }
            var type = ProgIds.Find(progId, typeof(ADXAddinModule), assemblies)
                       ?? throw new ArgumentException($"No add-in module is registered as '{progId}'.", nameof(progId));
            return (ADXAddinModule)Activator.CreateInstance(type);
        }

        /// <summary>
        /// Host entry point: connects the module to <paramref name="application"/> and raises the
        /// start-up events. A module already connected is left as it is.
        /// </summary>
        public void ConnectToHost(object application)
        {
            if (application == null)
            {
                throw new ArgumentNullException(nameof(application));
            }
            if (IsConnected)
            {
                return;
            }

            HostApplication = application;
            HostName = ReadProperty(application, "Name") as string;
            HostVersion = ReadProperty(application, "Version") as string;
            HostMajorVersion = ParseMajorVersion(HostVersion);
            IsConnected = true;
            Connected = this;

            AddinBeforeInitialize?.Invoke(this, EventArgs.Empty);
            AddinInitialize?.Invoke(this, EventArgs.Empty);

            OnRibbonBeforeCreate?.Invoke(this, RibbonId);
            RibbonUI = new RibbonUI();
            OnRibbonLoaded?.Invoke(this, RibbonUI);

            AddinStartupComplete?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Host entry point: raises the shut-down events and disconnects the module from the
        /// application. Does nothing when the module is not connected.
        /// </summary>
        public void DisconnectFromHost()
        {
            if (!IsConnected)
            {
                return;
            }

            AddinBeforeFinalize?.Invoke(this, EventArgs.Empty);
            AddinFinalize?.Invoke(this, EventArgs.Empty);

            IsConnected = false;
            if (Connected == this)
            {
                Connected = null;
            }
            RibbonUI = null;
            HostApplication = null;
        }

        /// <summary>
        /// Host entry point: raises OnKeyDown for a key pressed in the host and returns whether a
        /// handler marked it handled.
        /// </summary>
        public bool SendKeyDown(ADXKeyDownEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }
            OnKeyDown?.Invoke(this, e);
            return e.Handled;
        }

        /// <summary>The ribbon id passed to OnRibbonBeforeCreate (PowerPoint's main window).</summary>
        public const string RibbonId = "Microsoft.PowerPoint.Presentation";

        private static int ParseMajorVersion(string version)
        {
            if (string.IsNullOrEmpty(version))
            {
                return 0;
            }
            var dot = version.IndexOf('.');
            var major = dot < 0 ? version : version.Substring(0, dot);
            return int.TryParse(major, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : 0;
        }

        /// <summary>
        /// Reads a public property from the object's class or, when the class implements it
        /// explicitly, from one of its interfaces.
        /// </summary>
        private static object ReadProperty(object target, string name)
        {
            var type = target.GetType();
            var property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (property == null)
            {
                foreach (var face in type.GetInterfaces())
                {
                    property = face.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                    if (property != null)
                    {
                        break;
                    }
                }
            }
            return property?.CanRead == true ? property.GetValue(target, null) : null;
        }

        void Extensibility.IDTExtensibility2.OnConnection(object Application, Extensibility.ext_ConnectMode ConnectMode, object AddInInst, ref Array custom) => ConnectToHost(Application);

        void Extensibility.IDTExtensibility2.OnDisconnection(Extensibility.ext_DisconnectMode RemoveMode, ref Array custom) => DisconnectFromHost();

        void Extensibility.IDTExtensibility2.OnAddInsUpdate(ref Array custom)
        {
        }

        void Extensibility.IDTExtensibility2.OnStartupComplete(ref Array custom)
        {
        }

        void Extensibility.IDTExtensibility2.OnBeginShutdown(ref Array custom)
        {
        }
    }
}
