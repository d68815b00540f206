/*
 * Presents MvvmCross view models inside a PowerPoint add-in, as WPF windows or as custom task
 * panes, chosen by the presentation attribute on each view. RegisterAttributeTypes maps each
 * attribute to a show/close pair. Each show first retries resolving the add-in, which hooks
 * PowerPoint window and presentation events. Every shown window or pane is recorded in _hWndViews
 * as an IHWndView, keyed by view model type plus owning handle, or by view model instance. The
 * recorded entries are used to reuse open views, close them by instance and re-parent windows when
 * presentations activate, deactivate or close. Entries leave the list when their window closes or
 * their pane unloads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using AddinExpress.MSO;
using garriTra.Core;
using garriTra.Helpers;
using garriTra.Helpers.WindowHelper;
using garriTra.Models.Plugin;
using garriTra.Themes.Extensions.Controls;
using garriTra.Themes.Extensions.Helpers;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Models;
using Microsoft.Extensions.Logging;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using MvvmCross.Platforms.Wpf.Presenters;
using MvvmCross.Platforms.Wpf.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using Vanara.Extensions.Reflection;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Window = System.Windows.Window;

namespace garriTra.Themes.Extensions.Mvx.Presenters;

public partial class MetroMvxWpfViewPresenter : MvxAttributeViewPresenter, IMetroMvxWpfViewPresenter
{
    /// <summary>
    /// Stays null until the add-in is resolved from the IoC container; InitializeAddin skips its
    /// work while this is null.
    /// </summary>
    private IAddin _addin;
    private Application _app;
    /// <summary>
    /// Set by PresentationBeforeClose and cleared by PresentationClose, so ClosePresentation
    /// detaches owners only while a close is in progress.
    /// </summary>
    private bool _isPresentationOpen;
    private IMvxWpfViewLoader _wpfViewLoader;
    /// <summary>
    /// Shared registry of live windows and task panes; the show, close and presentation handlers
    /// all read it.
    /// </summary>
    private readonly List<IHWndView> _hWndViews;
    /// <summary>
    /// Serialises reading the task pane factory and creating or reusing panes in ShowTaskPane.
    /// </summary>
    private readonly object _appLock;
    private ICTPFactory _taskPaneFactory;
    /// <summary>
    /// True when the closing presentation had no document windows, in which case
    /// HandlePresentationClose leaves window owners alone.
    /// </summary>
    private bool _isProtectedView;

    public MetroMvxWpfViewPresenter()
    {
        _hWndViews = new List<IHWndView>();
        _appLock = new object();
    }

    protected IMvxWpfViewLoader WpfViewLoader
    {
        // Resolved lazily on first use and cached afterwards.
        get { return _wpfViewLoader ?? (_wpfViewLoader = MvvmCross.Mvx.IoCProvider.Resolve<IMvxWpfViewLoader>()); }
    }

    /// <summary>
    /// Exposes the live list itself, so callers that change it change the presenter's registry.
    /// </summary>
    public List<IHWndView> HWndViews => _hWndViews;

    public override void RegisterAttributeTypes()
    {
        // Each attribute gets its own show and close pair; content views use no-op handlers.
        AttributeTypesToActionsDictionary.Register<MetroMvxWindowPresentationAttribute>(ShowWindows, CloseWindow);
        AttributeTypesToActionsDictionary.Register<MetroMvxContentPresentationAttribute>(ShowContent, CloseContent);
        AttributeTypesToActionsDictionary.Register<MetroMvxTaskPanePresentationAttribute>(ShowTaskPane, CloseTaskPane);
        // Tried here too, but it may fail if the add-in is not registered yet; the show methods
        // call it again.
        InitializeAddin();
    }

    /// <summary>
    /// The add-in may be registered after the presenter is built, so each show tries again until
    /// it is found.
    /// </summary>
    private void InitializeAddin()
    {
        // Returns early when the add-in is already set or still cannot be resolved, so the factory
        // lookup and event hooks run only once, on the first successful resolve.
        if (_addin is not null || !MvvmCross.Mvx.IoCProvider.TryResolve<IAddin>(out _addin))
        {
            return;
        }
        InitializeTaskPaneFactory();
        AppWindowSubclass();
    }

    private T? GetHWndView<T>(Type viewModelType, IntPtr hWnd) where T : class, IHWndView
    {
        // Returns the first match of the given entry type whose request names this view model type
        // and whose owner handle is hWnd; null when none.
        return _hWndViews.OfType<T>().FirstOrDefault(p => p.Request.ViewModelType == viewModelType && p.HWnd == hWnd);
    }

    private T? GetHWndView<T>(IMvxViewModel viewModel) where T : class, IHWndView
    {
        // Matches by view model instance using Equals, for views shown per instance rather than
        // per type.
        return _hWndViews.OfType<T>().FirstOrDefault(p => Equals(p.Request.ViewModelInstance, viewModel));
    }

    public override MvxBasePresentationAttribute CreatePresentationAttribute(Type? viewModelType, Type? viewType)
    {
        // Views that are Window or derive from it default to an application-domain window; any
        // other view type, including a null one, becomes content.
        return viewType == typeof(Window) || viewType?.IsSubclassOf(typeof(Window)) is true
            ? new MetroMvxWindowPresentationAttribute { Domain = MetroMvxWindowDomain.Application }
            : new MetroMvxContentPresentationAttribute();
    }

    private Task<bool> ShowContent(Type viewType, MetroMvxContentPresentationAttribute attribute,
        MvxViewModelRequest request)
    {
        // Content presentation does nothing and always reports success.
        return Task.FromResult(true);
    }

    private Task<bool> CloseContent(IMvxViewModel toClose, MetroMvxContentPresentationAttribute attribute)
    {
        return Task.FromResult(true);
    }

    private void InitializeTaskPaneFactory()
    {
        if (_addin is null)
        {
            return;
        }
        lock (_appLock)
        {
            // Reads the CTPFactory property of the add-in module by reflection, under the same
            // lock that guards pane creation.
            _taskPaneFactory = ((object)_addin.Module).GetPropertyValue<ICTPFactory>("CTPFactory");
        }
    }

    private void AppWindowSubclass()
    {
        // The PowerPoint window owns the shown windows; its events move the owners when documents
        // open and close.
        _app = _addin.Application;
        if (_app is null)
        {
            return;
        }
        _app.WindowActivate += ShowPresentation;
        _app.WindowDeactivate += ClosePresentation;
        _app.PresentationBeforeClose += DeterminePresentationState;
        _app.PresentationClose += HandlePresentationClose;
    }

    private async Task<bool> ShowTaskPane(Type viewType, MetroMvxTaskPanePresentationAttribute attribute,
        MvxViewModelRequest request)
    {
        try
        {
            // Retried so a pane shown after the add-in registers still finds the application and
            // factory.
            InitializeAddin();
            if (_app is null)
            {
                return false;
            }
            lock (_appLock)
            {
                // One pane is kept per view model type per PowerPoint main window: an existing
                // entry is reused, otherwise LoadTaskPane builds one.
                var hWnd = _app is null ? IntPtr.Zero : new IntPtr(_app.HWND);
                var viewModelType = request.ViewModelType;
                var taskPane = GetHWndView<HWndTaskPane>(viewModelType, hWnd)?.View ??
                               LoadTaskPane(viewType, attribute, request, hWnd);
                if (taskPane is not null)
                {
                    // A pane whose creation failed (null) is skipped, and the method still returns
                    // true.
                    taskPane.Visible = true;
                }
            }
            await Task.CompletedTask;
        }
        catch (Exception ex)
        {
            // Any failure, including a request that is not an instance request, is logged and
            // reported as false rather than thrown.
            MvvmCross.Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, "Failed to show taskPane window", Array.Empty<object>());
            return false;
        }
        return true;
    }

    private async Task<bool> CloseTaskPane(IMvxViewModel instance, MetroMvxTaskPanePresentationAttribute attribute)
    {
        try
        {
            lock (_appLock)
            {
                // Closing only hides the pane; the pane and its entry stay so a later show can
                // reuse it.
                var taskPane = GetHWndView<HWndTaskPane>(instance)?.View;
                if (taskPane is null)
                {
                    return false;
                }
                taskPane.Visible = false;
            }
            await Task.CompletedTask;
        }
        catch (Exception ex)
        {
            MvvmCross.Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, "Failed to close taskPane window", Array.Empty<object>());
            return false;
        }
        return true;
    }

    private CustomTaskPane? LoadTaskPane(Type viewType,
        MetroMvxTaskPanePresentationAttribute attribute, MvxViewModelRequest request, IntPtr parent)
    {
        // Without the add-in or the factory no pane can be created, and ShowTaskPane then shows
        // nothing.
        if (_addin is null || _taskPaneFactory is null)
        {
            return null;
        }
        var view = WpfViewLoader.CreateView(request);
        // The cast throws if the request carries no view model instance; ShowTaskPane catches and
        // logs that.
        var instanceRequest = (MvxViewModelInstanceRequest)request;
        var viewModel = instanceRequest.ViewModelInstance;
        var taskPaneTitle = (viewModel as IMetroBasicModel)?.Title ?? string.Empty;
        // The pane hosts a registered control by ProgId; the WPF view is placed inside that host
        // further down.
        var taskPane = _taskPaneFactory.CreateCTP(ControlHostRegistry.ProgId, taskPaneTitle, Type.Missing) as CustomTaskPane;
        if (taskPane is null)
        {
            return null;
        }
        if (taskPane.ContentControl is not IControlHost host)
        {
            return null;
        }
        taskPane.DockPositionRestrict = attribute.DockPositionRestrict;
        var settings = attribute.GetSetting();
        // Saved settings win over defaults; with no saved setting the pane docks right.
        var dockPosition = settings is not null
            ? settings.Position
            : ADXCTPDockPosition.ctpDockPositionRight;
        taskPane.DockPosition = dockPosition;
        // Sizes are applied on every host version except Wps, where the pane keeps its default
        // size.
        switch (_addin.Module.Version)
        {
            case not garriTra.Helpers.ApplicationHelper.Version.Wps:
                // A saved width of 0 or less falls back to the attribute default, e.g. saved 0
                // with DefaultWidth 300 gives 300.
                var width = settings is not null && settings.Width > 0 ? settings.Width : attribute.DefaultWidth;
                var height = settings is not null && settings.Height > 0 ? settings.Height : attribute.DefaultHeight;
                // Docked left or right only width is applied, top or bottom only height; floating
                // panes get both.
                switch (dockPosition)
                {
                    case ADXCTPDockPosition.ctpDockPositionLeft:
                    case ADXCTPDockPosition.ctpDockPositionRight:
                        taskPane.Width = width;
                        break;
                    case ADXCTPDockPosition.ctpDockPositionTop:
                    case ADXCTPDockPosition.ctpDockPositionBottom:
                        taskPane.Height = height;
                        break;
                    case ADXCTPDockPosition.ctpDockPositionFloating:
                        taskPane.Width = width;
                        taskPane.Height = height;
                        break;
                }
                break;
            default:
                break;
        }
        var taskPaneHost = new TaskPaneHost();
        taskPaneHost.SetContent((UIElement)view);
        taskPaneHost.DataContext = viewModel;
        host.SetChild(taskPaneHost);
        // Recorded with the PowerPoint handle as parent, which is the key ShowTaskPane later looks
        // up.
        var taskPanelView = new HWndTaskPane(parent, taskPane, attribute, instanceRequest);
        _hWndViews.Add(taskPanelView);
        taskPane.VisibleStateChange += OnTaskPaneVisibleChanged;
        taskPane.DockPositionStateChange += OnDockPositionChanged;
        taskPaneHost.Loaded += OnTaskPaneLoaded;
        taskPaneHost.SizeChanged += OnTaskPaneSizeChanged;
        taskPaneHost.Unloaded += OnTaskPaneUnloaded;
        return taskPane;

        // Showing the pane initialises the view model and hiding it finalises it; the current pane
        // state is saved in both cases.
        async void OnTaskPaneVisibleChanged(CustomTaskPane instance)
        {
            if (viewModel is not null)
            {
                if (instance is not null && instance.Visible)
                {
                    await viewModel.InitializeViewModel();
                }
                else
                {
                    await viewModel.FinalizeViewModel();
                }
            }
            attribute.SaveSetting(taskPane);
        }

        void OnDockPositionChanged(CustomTaskPane instance)
        {
            attribute.SaveSetting(taskPane);
        }

        async void OnTaskPaneLoaded(object sender, RoutedEventArgs e)
        {
            if (viewModel is not null)
            {
                await viewModel.InitializeViewModel();
            }
        }

        // Saves only while visible and with a non-zero size, so a collapsed or hidden pane does
        // not overwrite the stored size.
        void OnTaskPaneSizeChanged(object instance, SizeChangedEventArgs args)
        {
            if (taskPane.Visible &&
                !args.NewSize.Width.Equals(0d) &&
                !args.NewSize.Height.Equals(0d))
            {
                attribute.SaveSetting(taskPane);
            }
        }

        // Unloading ends the pane's life: the view model is finalised, the Office pane deleted and
        // its entry removed so the next show builds a new one.
        async void OnTaskPaneUnloaded(object sender, RoutedEventArgs e)
        {
            if (viewModel is not null)
            {
                await viewModel.FinalizeViewModel();
            }
            taskPane.Delete();
            _hWndViews.Remove(taskPanelView);
        }
    }

    private async Task<bool> ShowWindows(Type viewType, MetroMvxWindowPresentationAttribute attribute,
        MvxViewModelRequest request)
    {
        // The owner handle is PowerPoint's main window when known. Without PowerPoint,
        // application-domain windows key on a random number, so the type-and-handle lookup will
        // not usually match an earlier window, and others key on zero.
        InitializeAddin();
        var hWnd = _app is null
            ? attribute.Domain == MetroMvxWindowDomain.Application
                ? new IntPtr(new Random().Next())
                : IntPtr.Zero
            : new IntPtr(_app.HWND);
        var viewModelType = request.ViewModelType;
        var viewModel = request is MvxViewModelInstanceRequest req ? req.ViewModelInstance : null;
        // Instance-domain windows are matched by view model instance, so several windows of one
        // type can coexist; other domains keep one window per type and owner handle.
        var hwndWindow =
            viewModel is not null && attribute.Domain == MetroMvxWindowDomain.Instance
                ? GetHWndView<HWndWindow>(viewModel)
                : GetHWndView<HWndWindow>(viewModelType, hWnd);
        var window = hwndWindow?.View;
        // An already loaded window is brought back, restored from minimised and focused instead of
        // creating a second one.
        if (window is not null && window.IsLoaded)
        {
            window.Show();
            if (window.WindowState == WindowState.Minimized)
            {
                window.WindowState = WindowState.Normal;
            }
            window.Activate();
            window.Focus();
            return true;
        }
        var tcs = new TaskCompletionSource<object?>();
        window = LoadWindow(viewType, attribute, request, hWnd, tcs);
        if (window is null)
        {
            return false;
        }
        window.Show();
        // Completes when the window's Loaded handler has set its owner and initialised the view
        // model, so the caller resumes only after that.
        await tcs.Task;
        return true;
    }

    private Window? LoadWindow(Type viewType, MetroMvxWindowPresentationAttribute attribute,
        MvxViewModelRequest request, IntPtr parentHandle, TaskCompletionSource<object?> completionSource)
    {
        var view = WpfViewLoader.CreateView(request);
        var instanceRequest = (MvxViewModelInstanceRequest)request;
        var viewModel = instanceRequest.ViewModelInstance;
        // Null when the view model does not implement the dialog interface; every dialog callback
        // below is then skipped.
        var dialog = viewModel as IMetroDialogModel;
        if (view is not Window window)
        {
            // A view that is not a Window yields null and ShowWindows reports false.
            return null;
        }
        window.WindowStartupLocation = attribute.WindowStartupLocation;
        if (viewModel is not null)
        {
            window.DataContext = viewModel;
        }
        // Registered before the window shows, so its owner handle and attribute are known to
        // SetPresentationHwnd and later lookups.
        var hwndWindow = new HWndWindow(parentHandle, window, attribute, instanceRequest);
        _hWndViews.Add(hwndWindow);
        window.LocationChanged -= OnDialogLocationChanged;
        window.LocationChanged += OnDialogLocationChanged;
        window.Loaded -= OnDialogLoaded;
        window.Loaded += OnDialogLoaded;
        window.Activated -= OnDialogActivated;
        window.Activated += OnDialogActivated;
        window.Deactivated -= OnDialogDeactivated;
        window.Deactivated += OnDialogDeactivated;
        window.Unloaded -= OnDialogUnloaded;
        window.Unloaded += OnDialogUnloaded;
        window.Closing -= OnDialogClosing;
        window.Closing += OnDialogClosing;
        window.Closed -= OnDialogClosed;
        window.Closed += OnDialogClosed;

        return window;

        void OnDialogLocationChanged(object? sender, EventArgs args)
        {
            dialog?.OnViewLocationChanged(sender, args);
        }

        async void OnDialogLoaded(object sender, RoutedEventArgs args)
        {
            // Unsubscribes itself so loading work runs once per window.
            window.Loaded -= OnDialogLoaded;
            dialog?.OnViewLoaded(sender, args);
            if (viewModel is not null)
            {
                await viewModel.InitializeViewModel();
            }
            // 移动到PPT窗口中
            if (attribute.Owner is null)
            {
                if (_app is not null)
                {
                    window.SetWindowOwner(parentHandle);
                    // The second argument is true for every domain except Application.
                    window.CenterWindow(_app, attribute.Domain != MetroMvxWindowDomain.Application);
                }
            }
            else
            {
                // An explicit owner is looked up as a window of the attribute's owner type
                // registered under the same parent handle; if none is open, no owner is set.
                var owner = GetHWndView<HWndWindow>(attribute.Owner, parentHandle)?.View;
                if (owner is not null)
                {
                    window.SetWindowOwner(new WindowInteropHelper(owner).Handle);
                }
            }
            // Releases the await in ShowWindows; TrySetResult ignores a second completion.
            completionSource.TrySetResult(null);
        }

        async void OnDialogActivated(object? sender, EventArgs args)
        {
            if (dialog is not null)
            {
                // Activation and deactivation toggle tracking of the dialog view model.
                await dialog.TrackViewModel();
            }
        }

        async void OnDialogDeactivated(object? sender, EventArgs args)
        {
            if (dialog is not null)
            {
                await dialog.UntrackViewModel();
            }
        }

        void OnDialogUnloaded(object sender, RoutedEventArgs args)
        {
            dialog?.OnViewUnloaded(sender, args);
        }

        void OnDialogClosing(object? sender, CancelEventArgs args)
        {
            dialog?.OnViewClosing(sender, args);
        }

        async void OnDialogClosed(object? sender, EventArgs args)
        {
            if (sender is not Window closedWindow)
            {
                return;
            }
            // Runs the dialog callback, then detaches itself and finalises the view model before
            // the entry leaves the registry.
            dialog?.OnViewClosed(sender, args);
            closedWindow.Closed -= OnDialogClosed;
            if (viewModel is not null)
            {
                await viewModel.FinalizeViewModel();
            }
            _hWndViews.Remove(hwndWindow);
            // Returns focus to PowerPoint's active document window when there is one.
            _app?.ActiveWindow?.Activate();
        }
    }

    private Task<bool> CloseWindow(IMvxViewModel instance, MetroMvxWindowPresentationAttribute attribute)
    {
        // Closes the first window registered for this instance; its Closed handler then removes
        // the entry. Always returns true, even when none is found.
        var window = _hWndViews
            .OfType<HWndWindow>()
            .FirstOrDefault(p => Equals(p.Request.ViewModelInstance, instance))
            ?.View;
        if (window is not null)
        {
            window.Close();
        }
        return Task.FromResult(true);
    }

    private void ShowPresentation(Presentation presentation, DocumentWindow wn)
    {
        // The handle is always PowerPoint's main window, taken from the activated document
        // window's application.
        var hWnd = new IntPtr(wn.Application.HWND);
        SetPresentationHwnd(hWnd);
    }

    private void ClosePresentation(Presentation presentation, DocumentWindow wn)
    {
        // A deactivation outside a presentation close leaves owners unchanged.
        if (!_isPresentationOpen)
        {
            return;
        }
        SetPresentationHwnd(IntPtr.Zero);
    }

    private void DeterminePresentationState(Presentation presentation, ref bool canceled)
    {
        // No document windows is treated as a presentation open in protected view, whose close
        // must not detach owners.
        _isProtectedView = presentation.Windows.Count == 0;
        _isPresentationOpen = true;
    }

    private void HandlePresentationClose(Presentation presentation)
    {
        _isPresentationOpen = false;
        if (_isProtectedView)
        {
            return;
        }
        // 当一次性关闭所有文件时，结合上一次事件可以保证正确判断关闭的是最后一个文件
        SetPresentationHwnd(IntPtr.Zero);
    }

    /// <summary>
    /// Passing zero detaches windows from PowerPoint; a real handle re-attaches them.
    /// </summary>
    private void SetPresentationHwnd(IntPtr hWnd)
    {
        // Only windows without an explicit owner and outside the application domain follow
        // PowerPoint; the others keep their owner.
        foreach (var window in _hWndViews
                     .OfType<HWndWindow>()
                     .Where(p => p.Attribute.Owner is null &&
                                 p.Attribute.Domain != MetroMvxWindowDomain.Application))
        {
            try
            {
                var win = window.View;
                if (!win.IsLoaded)
                {
                    // Windows not yet loaded are skipped; their own Loaded handler sets the owner.
                    continue;
                }
                win.SetWindowOwner(hWnd);
                var topmost = win.Topmost;
                // WPF窗口显示顺序问题
                win.Topmost = true;
                // Briefly forcing Topmost and restoring it brings the window to the front without
                // changing its final Topmost value.
                win.Topmost = topmost;
                win.Visibility = global::System.Windows.Visibility.Visible;
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
