/*
 * Presents MvvmCross view models inside a PowerPoint add-in by mapping presentation attributes to
 * four kinds of host: WPF windows, Add-in Express task panes (the Ex variant), Office custom task
 * panes created through the CTP factory, and a content attribute whose show and close actions do
 * nothing. RegisterAttributeTypes wires each attribute to its present and close pair, then
 * resolves the add-in and sets up the factory and task pane manager, so it must run before any
 * presentation. Every shown view is recorded as an IHWndView in _hWndViews together with a window
 * handle. The HWndViewsHelper lookups over that list decide whether a request reuses an existing
 * view or creates a new one. Task pane work runs under one shared lock, and the presentation event
 * handlers re-own floating windows when presentations open or close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using AddinExpress.MSO;
using AddinExpress.PP;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Helpers.WindowHelper;
using garriTra.Models.Plugin;
using garriTra.Theme.Extensions.Controls;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Models;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.Logging;
using MvvmCross.Platforms.Wpf.Presenters;
using MvvmCross.Platforms.Wpf.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using Vanara.Extensions.Reflection;
using Vanara.PInvoke;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Version = garriTra.Helpers.ApplicationHelper.Version;
using Window = System.Windows.Window;
using TaskPaneUiSettings = garriTra.Theme.Extensions.Models.TaskPaneUiSettings;
using IMetroBasicModel = garriTra.Theme.Extensions.Models.IMetroBasicModel;
using IMetroDialogModel = garriTra.Theme.Extensions.Models.IMetroDialogModel;
using IControlHost = garriTra.Theme.Extensions.Controls.IControlHost;
using WindowHelper = garriTra.Helpers.WindowHelper.WindowHelper;

namespace garriTra.Theme.Extensions.Mvx.Presenters
{
    public partial class MetroMvxWpfViewPresenter : MvxAttributeViewPresenter, IMetroMvxWpfViewPresenter
    {
        #region Fields

        /// <summary>
        /// Host object read by reflection from the task pane manager's private field. It is only
        /// read when the version workaround is active, and PresentTaskPaneEx patches it later.
        /// </summary>
        private object? _powerPointApplication;
        /// <summary>
        /// True when the add-in host's version equals Version.Wps; it gates both reflection patches
        /// applied to the task pane manager's host object.
        /// </summary>
        private bool _powerPointExIsShownBugFix;
        private ADXPowerPointTaskPanesManager? _powerPointTaskPanesManager;
        /// <summary>
        /// Serialises task pane lookups and creation in _hWndViews, and the reflection reads of the
        /// manager and the CTP factory.
        /// </summary>
        private readonly object _powerPointTaskPanesManagerLock;

        private ICTPFactory? _ctpFactory;
        private bool _isPresentationWindowClosed;
        private IAddin? _addin;
        private Application? _presentationApplication;
        /// <summary>
        /// Set between a presentation's before-close and close events, so that a new window opened
        /// in that gap detaches owned windows.
        /// </summary>
        private bool _presentationApplicationBugFix;
        private IMvxWpfViewLoader? _wpfViewLoader;
        /// <summary>
        /// Registry of every presented window and task pane with its host handle; entries are added
        /// on creation and removed on close or unload.
        /// </summary>
        private readonly List<IHWndView> _hWndViews;

        #endregion

        #region Properties

        /// <summary>
        /// Resolved from the IoC container on first use and cached afterwards.
        /// </summary>
        protected IMvxWpfViewLoader WpfViewLoader => _wpfViewLoader ??= MvvmCross.Mvx.IoCProvider.Resolve<IMvxWpfViewLoader>();

        public List<IHWndView> HWndViews => _hWndViews;
        #endregion

        #region Init

        public MetroMvxWpfViewPresenter()
        {
            _hWndViews = new List<IHWndView>();
            _powerPointTaskPanesManagerLock = new object();
        }

        #endregion

        public override void RegisterAttributeTypes()
        {
            // Window attributes get real present and close actions; view types without an
            // attribute fall back to CreatePresentationAttribute below.
            AttributeTypesToActionsDictionary.Register<MetroMvxWindowPresentationAttribute>(PresentWindow,
                CloseWindow);
            // Content presentation is a no-op that reports success, so plain controls never open a
            // host of their own.
            AttributeTypesToActionsDictionary.Register<MetroMvxContentPresentationAttribute>(
                (type, attribute, request) => Task.FromResult(true),
                (model, attribute) => Task.FromResult(true));
            AttributeTypesToActionsDictionary.Register<MetroMvxTaskPanePresentationAttribute>(
                PresentTaskPane,
                CloseTaskPane);
            AttributeTypesToActionsDictionary.Register<MetroMvxTaskPaneExPresentationAttribute>(
                PresentTaskPaneEx,
                CloseTaskPaneEx);

            // TryResolve leaves _addin null when no IAddin is registered, and every Init step
            // below then returns early without creating hosts.
            MvvmCross.Mvx.IoCProvider.TryResolve(out _addin);

            InitPowerPointVersion();
            // The CTP factory and task pane manager are read from _addin, so this call order
            // depends on the TryResolve above.
            InitCtpFactory();
            InitPowerPointTaskPanesManager();
        }

        public override MvxBasePresentationAttribute CreatePresentationAttribute(Type viewModelType, Type viewType)
        {
            // Default attribute for views with none declared: Window subclasses open as windows,
            // everything else is treated as content.
            if (viewType.IsSubclassOf(typeof(Window)))
            {
                return new MetroMvxWindowPresentationAttribute();
            }

            return new MetroMvxContentPresentationAttribute();
        }

        public override MvxBasePresentationAttribute? GetOverridePresentationAttribute(MvxViewModelRequest request,
            Type? viewType)
        {
            // The interface check is made on the type first, so no view is built for the common
            // case without an override.
            if (viewType?.GetInterface(nameof(IMvxOverridePresentationAttribute)) == null)
            {
                return null;
            }

            // A view instance is created only to ask it for an attribute, and is disposed at the
            // end of the using block if it implements IDisposable.
            var obj = WpfViewLoader.CreateView(viewType);
            using (obj as IDisposable)
            {
                MvxBasePresentationAttribute? attr = null;

                if (obj is IMvxOverridePresentationAttribute attribute)
                {
                    attr = attribute.PresentationAttribute(request);
                }

                if (attr == null)
                {
                    // A view may decline to override, and MvvmCross then uses the type-level
                    // attribute.
                    return null;
                }

                // Only unset values are filled, so an attribute that names its own view or view
                // model type keeps it.
                attr.ViewType ??= viewType;
                attr.ViewModelType ??= request.ViewModelType;

                return attr;
            }
        }

        /// <summary>
        /// Exceptions escaping a finalizer would terminate the process, so all cleanup failures are
        /// swallowed here.
        /// </summary>
        ~MetroMvxWpfViewPresenter()
        {
            try
            {
                UnInitPresentationApplication();
                UnInitCtpFactory();
                UnInitMsoTaskPanes();
            }
            catch (Exception)
            {
                // ignored
            }
        }

        #region PPTaskPanes

        private void InitPowerPointTaskPanesManager()
        {
            if (_addin?.TaskPanesManager == null)
            {
                return;
            }

            _powerPointTaskPanesManager = _addin.TaskPanesManager;

            // Removing before adding keeps a single subscription even if registration runs more
            // than once.
            _powerPointTaskPanesManager.ADXBeforeTaskPaneInstanceCreate -=
                ADXPowerPointTaskPanesManager_ADXBeforeTaskPaneInstanceCreate;
            _powerPointTaskPanesManager.ADXBeforeTaskPaneInstanceCreate +=
                ADXPowerPointTaskPanesManager_ADXBeforeTaskPaneInstanceCreate;

            // The reflection workaround below is applied only when the host reports version 11 (WPS);
            // on every other version nothing further is set up after the event handler.
            _powerPointExIsShownBugFix = _addin.Instance != null &&
                                         VersionHelper.GetVersion(_addin.Instance) == Version.Wps;

            if (!_powerPointExIsShownBugFix)
            {
                return;
            }

            lock (_powerPointTaskPanesManagerLock)
            {
                // Reads the manager's private field by name through the Vanara reflection
                // extensions; the result stays null if the field is absent.
                _powerPointApplication = _powerPointTaskPanesManager?.GetFieldValue<object>("_powerPointApplication");
            }

            // bug, if don't do this, the ctp would fall off when presentation closed
            _powerPointApplication?.SetFieldValue("powerPointVersion", 11);
        }

        private void UnInitMsoTaskPanes()
        {
            if (_powerPointTaskPanesManager == null)
            {
                return;
            }

            _powerPointTaskPanesManager.ADXBeforeTaskPaneInstanceCreate -=
                ADXPowerPointTaskPanesManager_ADXBeforeTaskPaneInstanceCreate;
        }

        private async Task<bool> PresentTaskPaneEx(Type viewType, MetroMvxTaskPaneExPresentationAttribute attribute,
            MvxViewModelRequest request)
        {
            try
            {
                if (_presentationApplication == null)
                {
                    return false;
                }

                // On the patched host, the host handle is recomputed on every present, because the
                // window may differ from the one seen at start-up.
                if (_powerPointExIsShownBugFix)
                {
                    // bug, sometime it's not work, so add the previous code again for now.
                    var hostHandle = HWndHelper.GetDirectHWnd(_presentationApplication);
                    // Looks for a child window of the host with the given class name, falling back
                    // to the host handle itself when none is found.
                    var hostParentHandle = User32.FindWindowEx(hostHandle, HWND.NULL, null, "KMainDockArea");
                    if (hostParentHandle.IsNull)
                    {
                        hostParentHandle = hostHandle;
                    }

                    // Overwrites the host object's private hostHandle field with the chosen handle
                    // before the pane is shown.
                    _powerPointApplication?.GetType().GetField("hostHandle", BindingFlags.Instance | BindingFlags.NonPublic)
                        ?.SetValue(_powerPointApplication, hostParentHandle.DangerousGetHandle());
                }

                lock (_powerPointTaskPanesManagerLock)
                {
                    var viewModelType = request.ViewModelType;
                    // Reuses the registered pane for this view model type. A new item is created
                    // with handle zero rather than the host handle.
                    var hWndView = HWndViewsHelper.GetHWndTaskPaneEx(this, viewModelType)?.View ??
                                   CreateTaskPaneEx(viewType, attribute, request, IntPtr.Zero);

                    // The pane instance is created lazily: a new item has none until ShowTaskPane
                    // runs, while a reused item only needs Show and Activate.
                    if (hWndView!.TaskPaneInstance == null)
                    {
                        hWndView.ShowTaskPane();
                    }

                    hWndView.TaskPaneInstance?.Show();
                    hWndView.TaskPaneInstance?.Activate();
                }

                // Awaiting a completed task keeps the signature async without any real
                // asynchronous work.
                await Task.CompletedTask;

                return true;
            }
            catch (Exception ex)
            {
                MvvmCross.Mvx.IoCProvider.Resolve<IMvxLog>().Error(ex, "fail to create task pane ex");
                return false;
            }
        }

        private async Task<bool> CloseTaskPaneEx(IMvxViewModel toClose,
            MetroMvxTaskPaneExPresentationAttribute attribute)
        {
            try
            {
                lock (_powerPointTaskPanesManagerLock)
                {
                    // Panes are looked up by the runtime type of the view model being closed, so
                    // at most one Ex pane per view model type is expected.
                    var hWndView = HWndViewsHelper.GetHWndTaskPaneEx(this, toClose.GetType());
                    var view = hWndView?.View;
                    if (view == null)
                    {
                        return false;
                    }

                    // Unlike CloseTaskPane, this removes the item from both the registry and the
                    // manager, so the next present builds a fresh pane.
                    _hWndViews.Remove(hWndView!);
                    _powerPointTaskPanesManager?.Items.Remove(view);
                }

                await Task.CompletedTask;

                return true;
            }
            catch (Exception ex)
            {
                MvvmCross.Mvx.IoCProvider.Resolve<IMvxLog>().Error(ex, "fail to close task pane ex");
                return false;
            }
        }

        private ADXPowerPointTaskPanesCollectionItem? CreateTaskPaneEx(Type viewType,
            MetroMvxTaskPaneExPresentationAttribute attribute, MvxViewModelRequest request, nint hWnd)
        {
            if (_powerPointTaskPanesManager == null)
            {
                return null;
            }

            // The cast assumes an instance request. Any other request type throws
            // InvalidCastException, which PresentTaskPaneEx catches, logs and reports as failure.
            var instanceRequest = (MvxViewModelInstanceRequest) request;
            var viewModel = instanceRequest.ViewModelInstance;
            // The pane class is given as the interface name, matching the type set in the
            // before-create handler. Tag carries the view model's type name, and the hidden,
            // minimized and normal states and the close button are all disabled.
            var collectionItem = new ADXPowerPointTaskPanesCollectionItem(_powerPointTaskPanesManager.Container)
            {
                TaskPaneClassName = typeof(ITaskPaneExView).AssemblyQualifiedName!,
                Tag = viewModel.GetType().AssemblyQualifiedName!,
                UseOfficeThemeForBackground = false,
                IsHiddenStateAllowed = false,
                RegionBorder = attribute.RegionBorder,
                Position = attribute.GetPosition(),
                AllowedDropPositions = attribute.AllowedDropPositions,
                Splitter = attribute.Splitter,
                SplitterSize = attribute.SplitterSize,
                CloseButton = false,
                AlwaysShowHeader = true,
                IsMinimizedStateAllowed = false,
                IsDragDropAllowed = attribute.IsDragDropAllowed,
                IsNormalStateAllowed = false
            };
            _powerPointTaskPanesManager.Items.Add(collectionItem);

            // The registry entry links the handle, the collection item and the request, so later
            // presents and closes can find the pane again.
            var taskPane = new HWndTaskPaneEx(hWnd, collectionItem, attribute, instanceRequest);
            _hWndViews.Add(taskPane);

            return collectionItem;
        }

        private void ADXPowerPointTaskPanesManager_ADXBeforeTaskPaneInstanceCreate(object? sender,
            ADXBeforeTaskPaneInstanceCreateEventArgs e)
        {
            // Every pane instance the manager creates gets this class type, whatever the
            // individual item declared.
            e.TaskPaneClassType = typeof(ITaskPaneExView);
        }

        #endregion

        #region MsoTaskPanes

        private void InitCtpFactory()
        {
            if (_addin == null)
            {
                return;
            }

            lock (_powerPointTaskPanesManagerLock)
            {
                // Fetched by reflection from a property named CTPFactory on the add-in instance;
                // it stays null when there is no instance.
                _ctpFactory = _addin.Instance?.GetPropertyValue<ICTPFactory>("CTPFactory");
            }
        }

        private void UnInitCtpFactory()
        {
        }

        private async Task<bool> PresentTaskPane(Type viewType, MetroMvxTaskPanePresentationAttribute attribute,
            MvxViewModelRequest request)
        {
            try
            {
                if (_presentationApplication == null)
                {
                    return false;
                }

                // The host window handle is part of the lookup key, so each application window
                // gets its own custom task pane.
                var hWnd = HWndHelper.GetDirectHWnd(_presentationApplication);

                lock (_powerPointTaskPanesManagerLock)
                {
                    var viewModelType = request.ViewModelType;
                    var hWndView = HWndViewsHelper.GetHWndTaskPane(this, viewModelType, hWnd)?.View ??
                                   CreateTaskPane(viewType, attribute, request, hWnd);

                    // Panes are never recreated while registered; showing again only flips
                    // visibility, and CreateTaskPane's VisibleStateChange handler reacts to it.
                    hWndView!.Visible = true;
                }

                await Task.CompletedTask;

                return true;
            }
            catch (Exception ex)
            {
                MvvmCross.Mvx.IoCProvider.Resolve<IMvxLog>().Error(ex, "fail to create task pane");
                return false;
            }
        }

        private async Task<bool> CloseTaskPane(IMvxViewModel toClose,
            MetroMvxTaskPanePresentationAttribute attribute)
        {
            try
            {
                lock (_powerPointTaskPanesManagerLock)
                {
                    // Looked up by the view model instance rather than its type.
                    var view = HWndViewsHelper.GetHWndTaskPane(this, toClose)?.View;
                    if (view == null)
                    {
                        return false;
                    }

                    // Only hides the pane: it stays registered and is reused by the next present,
                    // while the visibility handler saves its size and finalizes the view model.
                    view.Visible = false;
                }

                await Task.CompletedTask;

                return true;
            }
            catch (Exception ex)
            {
                MvvmCross.Mvx.IoCProvider.Resolve<IMvxLog>().Error(ex, "fail to close task pane");
                return false;
            }
        }

        private CustomTaskPane? CreateTaskPane(Type viewType, MetroMvxTaskPanePresentationAttribute attribute,
            MvxViewModelRequest request, nint hWnd)
        {
            if (_ctpFactory == null)
            {
                return null;
            }

            // The view is built for this request. If it is not a FrameworkElement it is null here
            // and is passed to SetContent as is.
            var view = WpfViewLoader.CreateView(request) as FrameworkElement;
            var instanceRequest = (MvxViewModelInstanceRequest) request;

            var viewModel = instanceRequest.ViewModelInstance;

            // The pane title comes from IMetroBasicModel.Header, or is empty when the model lacks
            // the interface or the header is null.
            var header = viewModel is IMetroBasicModel metroBasicModel
                ? metroBasicModel.Header ?? string.Empty
                : string.Empty;
            // Creates the pane with the given ProgID and title, leaving the optional third
            // argument missing. A result of another type becomes null and ends creation.
            var ctp = _ctpFactory.CreateCTP("garriTra.ControlHost.Public", header, Type.Missing) as CustomTaskPane;
            if (ctp == null)
            {
                return null;
            }

            // The pane's content control must implement IControlHost to accept the WPF host;
            // otherwise nothing is registered and null is returned.
            if (ctp.ContentControl is not IControlHost contentControl)
            {
                return null;
            }

            ctp.DockPositionRestrict = attribute.DockPositionRestrict;

            // Restores the dock position and size saved from the previous session under the
            // attribute's setting key.
            var uiSettings = LoadUiSetting(attribute);

            var dockPosition = uiSettings.DockPosition;
            var width = uiSettings.Width;
            var height = uiSettings.Height;

            ctp.DockPosition = dockPosition;
            // Only the dimension the dock edge allows is applied. For example, saved Right/300/500
            // sets Width 300 and ignores the 500 height, while Floating applies both; any other
            // position keeps the pane's default size.
            switch (dockPosition)
            {
                case ADXCTPDockPosition.ctpDockPositionLeft:
                case ADXCTPDockPosition.ctpDockPositionRight:
                    ctp.Width = width;
                    break;
                case ADXCTPDockPosition.ctpDockPositionTop:
                case ADXCTPDockPosition.ctpDockPositionBottom:
                    ctp.Height = height;
                    break;
                case ADXCTPDockPosition.ctpDockPositionFloating:
                    ctp.Width = width;
                    ctp.Height = height;
                    break;
            }

            var host = new TaskPaneHost();
            host.SetContent(view);
            // Registers the host with MahApps DialogParticipation so dialogs raised by this view
            // model can find the pane as their context.
            DialogParticipation.SetRegister(host, viewModel);

            host.DataContext = viewModel;

            contentControl.SetChild(host);

            var taskPane = new HWndTaskPane(hWnd, ctp, attribute, instanceRequest);
            _hWndViews.Add(taskPane);

            // Showing initializes the view model; hiding first saves the current dock and size,
            // then finalizes it.
            ctp.VisibleStateChange += async instance =>
            {
                if (instance?.Visible == true)
                {
                    await viewModel.InitializeViewModel();
                    return;
                }

                SaveUiSetting(instance, attribute);
                await viewModel.FinalizeViewModel();
            };

            ctp.DockPositionStateChange += instance => SaveUiSetting(instance, attribute);

            // Initialization also runs when the WPF host loads, in addition to the visibility
            // handler.
            host.Loaded += async (sender, eventArgs) => await viewModel.InitializeViewModel();

            host.SizeChanged += (sender, eventArgs) =>
            {
                // Resizes from a zero width or height, such as the first layout pass, are skipped
                // so that the saved size is not overwritten with an initial measurement.
                if (ctp.Visible && !eventArgs.PreviousSize.Width.Equals(0) &&
                    !eventArgs.PreviousSize.Height.Equals(0))
                {
                    SaveUiSetting(ctp, attribute);
                }
            };

            // Unloading the host finalizes the view model, deletes the Office pane and drops it
            // from the registry, so a later present creates a new pane.
            host.Unloaded += async (sender, eventArgs) =>
            {
                await viewModel.FinalizeViewModel();
                ctp.Delete();
                _hWndViews.Remove(taskPane);
            };

            return ctp;
        }

        private static TaskPaneUiSettings LoadUiSetting(MetroMvxTaskPanePresentationAttribute attribute)
        {
            // Settings are stored as JSON under the attribute's key in its own settings store.
            return attribute.SettingsBase.GetJsonSetting<TaskPaneUiSettings>(attribute.SettingKey, false);
        }

        private void SaveUiSetting(CustomTaskPane? ctp, MetroMvxTaskPanePresentationAttribute attribute)
        {
            if (ctp == null)
            {
                return;
            }

            // Snapshots the pane's current dock position, width and height; a null pane leaves the
            // stored setting unchanged.
            var uiSettings = new TaskPaneUiSettings(ctp.DockPosition, ctp.Width, ctp.Height);
            attribute.SettingsBase.SetJsonSetting(attribute.SettingKey, uiSettings, false);
        }

        #endregion

        #region Windows

        private async Task<bool> PresentWindow(Type viewType, MetroMvxWindowPresentationAttribute attribute,
            MvxViewModelRequest request)
        {
            // With a host application, the window is keyed by its handle. Without one, a modal
            // window gets a random value and a modeless window gets zero, which affects whether
            // the lookup below finds an earlier window.
            var hWnd = _presentationApplication == null
                ? attribute.Modal ? new IntPtr(new Random().Next()) : IntPtr.Zero
                : HWndHelper.GetDirectHWnd(_presentationApplication);

            var existViewModelType = request.ViewModelType;
            var existWindow = HWndViewsHelper.GetHWndWindow(this, existViewModelType, hWnd)?.View;
            // A loaded window for the same view model type and key is brought back and restored
            // from minimized instead of opening a second one.
            if (existWindow?.IsLoaded == true)
            {
                existWindow.Show();
                SystemCommands.RestoreWindow(existWindow);
            }
            else
            {
                // Completed by OnLoaded once the owner is set and the view model is initialized,
                // so callers see initialization errors.
                var tcs = new TaskCompletionSource<object>();
                var window = CreateWindow(viewType, attribute, request, hWnd, tcs);
                if (window == null)
                {
                    // The view was not a Window, so nothing is shown or registered.
                    return false;
                }

                window.Show();

                // The returned task completes only after OnLoaded has set the owner and
                // initialized the view model.
                await tcs.Task;
            }

            return true;
        }

        private Task<bool> CloseWindow(IMvxViewModel toClose, MetroMvxWindowPresentationAttribute attribute)
        {
            // Windows are found by the view model instance itself, so two windows of the same type
            // close independently.
            var window = _hWndViews
                .OfType<HWndWindow>()
                .FirstOrDefault(p => Equals(p.Request.ViewModelInstance, toClose))?.View;
            if (window != null)
            {
                // Close raises Closed, whose handler finalizes the view model and removes the
                // registry entry. The method reports success even when no window matches.
                window.Close();
            }

            return Task.FromResult(true);
        }

        private Window? CreateWindow(Type viewType, MetroMvxWindowPresentationAttribute attribute,
            MvxViewModelRequest request, nint hWnd, TaskCompletionSource<object> tcs)
        {
            var view = WpfViewLoader.CreateView(request) as FrameworkElement;

            var instanceRequest = (MvxViewModelInstanceRequest) request;

            var viewModel = instanceRequest.ViewModelInstance;

            if (view is not Window wnd)
            {
                return null;
            }

            var window = wnd;
            // The startup location comes from the attribute; CenterWindow may reposition the
            // window later in OnLoaded.
            window.WindowStartupLocation = attribute.WindowStartupLocation;

            if (viewModel != null)
            {
                DialogParticipation.SetRegister(window, viewModel);
            }

            var hWndWindow = new HWndWindow(hWnd, window, attribute, instanceRequest);
            // Registered before the window is shown, so owner lookups and CloseWindow can find it
            // while it loads.
            _hWndViews.Add(hWndWindow);

            // The handlers are local functions capturing this window, its view model, the registry
            // entry and tcs; removing before adding prevents duplicate handlers.
            window.Loaded -= OnLoaded;
            window.Loaded += OnLoaded;

            window.Activated -= OnActivated;
            window.Activated += OnActivated;

            window.Deactivated -= OnDeactivated;
            window.Deactivated += OnDeactivated;

            window.Closed -= OnClosed;
            window.Closed += OnClosed;

            return window;

            async void OnLoaded(object sender, RoutedEventArgs args)
            {
                // Unsubscribes itself so initialization runs once, even if the window is loaded
                // again.
                window.Loaded -= OnLoaded;

                // Without an explicit owner, the window is owned by and centred on the host
                // application window, if one exists. With an owner type, it is parented to that
                // registered window under the same key.
                if (attribute.Owner == null)
                {
                    if (_presentationApplication != null)
                    {
                        window.SetWindowOwner(hWnd);
                        window.CenterWindow(_presentationApplication, attribute.Modal);
                    }
                }
                else
                {
                    var owner = HWndViewsHelper.GetHWndWindow(this, attribute.Owner, hWnd)?.View;
                    if (owner != null)
                    {
                        window.SetWindowOwner(owner.GetWindowHandle());
                    }
                }

                try
                {
                    await viewModel.InitializeViewModel();
                }
                catch (Exception ex)
                {
                    // Passes the failure to the awaiting PresentWindow; TrySet leaves an already
                    // completed task unchanged.
                    tcs.TrySetException(ex);
                    return;
                }

                tcs.TrySetResult(null!);
            }

            async void OnActivated(object? sender, EventArgs e)
            {
                // Dialog models are tracked while their window is active and untracked when it
                // loses activation.
                if (viewModel is IMetroDialogModel dialogModel)
                {
                    await dialogModel.TrackViewModel();
                }
            }

            async void OnDeactivated(object? sender, EventArgs e)
            {
                if (viewModel is IMetroDialogModel dialogModel)
                {
                    await dialogModel.UntrackViewModel();
                }
            }

            async void OnClosed(object? sender, EventArgs e)
            {
                if (sender is not Window closedWindow)
                {
                    return;
                }

                // Detaching here keeps a single finalization per window, because the handler was
                // attached to this window only.
                closedWindow.Closed -= OnClosed;

                await viewModel.FinalizeViewModel();

                _hWndViews.Remove(hWndWindow);

                // Returns focus to the host application after the window is gone.
                _presentationApplication?.Activate();
            }
        }

        #endregion

        #region PPWindows

        private void ApplicationWindow_PresentationOpen(Presentation presentation, DocumentWindow docWindow)
        {
            // A newly opened presentation's application window becomes the owner of every floating
            // window.
            var docWindowHWnd = HWndHelper.GetDirectHWnd(docWindow.Application);
            UpdateOwnerHWnd(docWindowHWnd);
        }

        private void ApplicationWindow_PresentationNewWindow(Presentation presentation, DocumentWindow docWindow)
        {
            // Only reacts when a new window opens between a presentation's before-close and close
            // events.
            if (!_presentationApplicationBugFix)
            {
                return;
            }

            UpdateOwnerHWnd(IntPtr.Zero);
        }

        private void Presentation_PresentationWindowBeforeClose(Presentation presentation, ref bool cancel)
        {
            // Records whether the presentation had no windows left at the time the before-close
            // event fired.
            _isPresentationWindowClosed = presentation.Windows.Count == 0;
            _presentationApplicationBugFix = true;
        }

        private void Presentation_Close(Presentation presentation)
        {
            _presentationApplicationBugFix = false;
            // If the presentation had no windows left at before-close, owners are left alone;
            // otherwise floating windows are detached before the presentation goes away.
            if (_isPresentationWindowClosed)
            {
                return;
            }

            UpdateOwnerHWnd(IntPtr.Zero);
        }

        private void UpdateOwnerHWnd(nint owner)
        {
            // Only modeless windows without an explicit owner type follow the host window; modal
            // and child windows keep their owners.
            foreach (var window in _hWndViews.OfType<HWndWindow>().Where(p =>
                p.Attribute.Owner == null
                && !p.Attribute.Modal))
            {
                try
                {
                    var wnd = window.View;
                    wnd.SetWindowOwner(owner);

                    // Toggling Topmost on and back to its old value raises the window in the
                    // z-order without changing its setting.
                    var topmost = wnd.Topmost;
                    wnd.Topmost = true;
                    wnd.Topmost = topmost;

                    // Ensures the re-owned window is shown even if it was hidden while its
                    // previous owner changed.
                    wnd.Visibility = Visibility.Visible;
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        #endregion
    }
}
