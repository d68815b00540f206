/*
 * Composes plug-ins from the add-in's folder through MEF, runs their start and stop steps, and
 * gives them services for windows, task panes, the ribbon and resources. Initialize fills the
 * plug-in list that ShowFunction and enumeration read, and Terminate empties it again. Windows and
 * task panes are cached per view type, so repeated requests reuse what is already open. The host's
 * Initialize, Enable, Disable and Terminate steps are reached through reflection as well as
 * through IPlugin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using garriTra.Controls.Models;
using garriTra.Core;
using garriTra.Models.Plugin;
using garriTra.Models.Session;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Extensions.Logging;
using Microsoft.Office.Core;
using MvvmCross;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace garriTra.Controls
{
    /// <summary>
    /// 插件宿主: 以 MEF 加载加载项目录中 garriTra.Plugins.*.dll 导出的插件 ([Export(typeof(IPlugin))]),
    /// 把自己作为 IPluginHost 交给它们 ([Import] Host), 启动时 Initialize + Enable, 结束时 Disable + Terminate;
    /// 加载项按控件 Id 查找功能区回调时也查找这里的插件
    /// </summary>
    [Plugin(1000)]
    public class PluginHost : IPlugin, IPluginHost, IEnumerable<IPlugin>
    {
        /// <summary>
        /// Source of the PowerPoint application, the ribbon and the task pane factory used below.
        /// </summary>
        private readonly IAddin _addin;

        private readonly List<IPlugin> _plugins = new List<IPlugin>();

        private readonly List<FrameworkElement> _windows = new List<FrameworkElement>();

        /// <summary>
        /// Each pane is stored with the arguments it was created from, so later lookups match on
        /// Args.ViewType.
        /// </summary>
        private readonly List<(TaskPaneEventArgs Args, AddinExpress.MSO.CustomTaskPane View)> _taskPanes = new List<(TaskPaneEventArgs, AddinExpress.MSO.CustomTaskPane)>();

        /// <summary>
        /// Stays null until Initialize runs, which is why Terminate disposes it with a null check.
        /// </summary>
        private CompositionContainer _container;

        public PluginHost(IAddin addin)
        {
            _addin = addin;
        }

        public Application Application => _addin.Application;

        /// <summary>
        /// Returns null instead of throwing when no IClient is registered.
        /// </summary>
        public IClient Client => Mvx.IoCProvider.TryResolve(out IClient client) ? client : null;

        public ISession Session => Mvx.IoCProvider.TryResolve(out ISession session) ? session : null;

        public async Task Initialize()
        {
            var folder = Path.GetDirectoryName(_addin.GetType().Assembly.Location);
            _container = new CompositionContainer(new DirectoryCatalog(folder, "garriTra.Plugins.*.dll"));
            // The host must be registered before the exports are created, so each plug-in's
            // [Import] of IPluginHost can be satisfied.
            _container.ComposeExportedValue<IPluginHost>(this);
            _plugins.AddRange(_container.GetExportedValues<IPlugin>());
            // 与加载项的启动一样: 某个插件启动出错时记录下来, 其余插件照常启动
            Mvx.IoCProvider.TryResolve(out ILogger logger);
            // Plug-ins start one at a time: each Initialize is awaited before the next begins, and
            // Enable runs only after Initialize succeeded.
            foreach (var plugin in _plugins)
            {
                try
                {
                    await plugin.Initialize();
                    Call(plugin, "Enable");
                }
                catch (Exception ex)
                {
                    logger?.LogError(ex, "plug-in {0} could not be enabled", plugin.GetType().FullName);
                }
            }
        }

        public async Task Terminate()
        {
            Mvx.IoCProvider.TryResolve(out ILogger logger);
            // Plug-ins stop in reverse of their start order, so one started later stops before
            // those it may rely on.
            foreach (var plugin in Enumerable.Reverse(_plugins))
            {
                try
                {
                    // If Disable throws, Terminate is skipped for that plug-in, and the error is
                    // logged by the catch below.
                    Call(plugin, "Disable");
                    await plugin.Terminate();
                }
                catch (Exception ex)
                {
                    logger?.LogError(ex, "plug-in {0} could not be terminated", plugin.GetType().FullName);
                }
            }
            // After this the host enumerates as empty, and ShowFunction finds no plug-in.
            _plugins.Clear();
            _container?.Dispose();
        }

        /// <summary>
        /// Opens the window e.ViewType (a window of that type still open is shown again) with the view and
        /// view model e.ViewModelType names: either may be given, the other is its namesake in the
        /// Views/ViewModels namespace beside it. A modal window opens once the caller has it.
        /// </summary>
        public Window ShowWindow(object sender, WindowEventArgs e)
        {
            // Only a visible window of the same type is reused; a closed or hidden one leads to a
            // fresh instance.
            var window = _windows.FirstOrDefault(w => w.GetType() == e.ViewType && w.IsVisible);
            if (window == null)
            {
                // ViewType needs a public parameterless constructor.
                window = (FrameworkElement)Activator.CreateInstance(e.ViewType);
                // When ViewModelType is itself an element, it is the view; otherwise the view is
                // its namesake, e.g. X.ViewModels.FooViewModel gives X.Views.FooView.
                var viewType = typeof(FrameworkElement).IsAssignableFrom(e.ViewModelType) ? e.ViewModelType : Namesake(e.ViewModelType, "ViewModel", "View");
                // In the first case the view model is found back from the view, e.g.
                // X.Views.FooView gives X.ViewModels.FooViewModel.
                var viewModelType = viewType == e.ViewModelType ? Namesake(viewType, "View", "ViewModel") : e.ViewModelType;
                window.DataContext = CreateViewModel(viewModelType);
                // The view is inserted only when the window has no content of its own.
                if (viewType != null && window is ContentControl content && content.Content == null)
                {
                    content.Content = Activator.CreateInstance(viewType);
                }
                // Closed windows are dropped before the new one is added, so the list does not
                // grow with each open.
                _windows.RemoveAll(w => !w.IsVisible);
                _windows.Add(window);
                // 打开时初始化视图模型, 关闭时由 MetroToolWindow 释放
                (window.DataContext as IMetroBasicModel)?.InitializeViewModel();
            }
            if (e.Modal)
            {
                // ShowDialog 到窗口关闭才返回: 先把窗口交给调用方, 再模态打开
                window.Dispatcher.BeginInvoke(new Action(() => ((dynamic)window).ShowDialog()));
            }
            else
            {
                ((dynamic)window).Show();
            }
            // A view that is not itself a Window returns its hosting window, if it has one.
            var shown = window as Window ?? Window.GetWindow(window);
            if (shown != null)
            {
                // The hosting window gets the same view model as the view.
                shown.DataContext = window.DataContext;
            }
            return shown;
        }

        public void CloseWindow(object sender, WindowEventArgs e)
        {
            // ToList takes a snapshot, so entries can be removed from _windows inside the loop.
            foreach (var window in _windows.Where(w => w.GetType() == e.ViewType).ToList())
            {
                ((dynamic)window).Close();
                _windows.Remove(window);
            }
        }

        /// <summary>
        /// Shows the view e.ViewType with its view model in a task pane of the add-in's control host (one
        /// per view type, shown again when asked again).
        /// </summary>
        public CustomTaskPane ShowCustomTaskPane(object sender, TaskPaneEventArgs e)
        {
            // With no match, FirstOrDefault yields the default tuple, whose View is null, and a
            // new pane is built.
            var taskPane = _taskPanes.FirstOrDefault(p => p.Args.ViewType == e.ViewType).View;
            if (taskPane == null)
            {
                var view = (FrameworkElement)Activator.CreateInstance(e.ViewType);
                view.DataContext = CreateViewModel(e.ViewModelType);
                // The pane title is the view model's Header, or empty; e.Window, when given, is
                // passed as the pane's window, otherwise Type.Missing.
                taskPane = _addin.Instance.CTPFactory.CreateCTP(ControlHostRegistry.ProgId, (view.DataContext as IMetroBasicModel)?.Header ?? string.Empty, (object)e.Window ?? Type.Missing);
                (taskPane.ContentControl as Themes.Extensions.Controls.IControlHost)?.SetChild(view);
                _taskPanes.Add((e, taskPane));
            }
            taskPane.Visible = true;
            // The result is null when the pane object does not implement the Office CustomTaskPane
            // interface.
            return taskPane as CustomTaskPane;
        }

        public void CloseCustomTaskPane(object sender, TaskPaneEventArgs e)
        {
            // Panes are only hidden, not removed, so ShowCustomTaskPane shows the same pane again.
            foreach (var taskPane in _taskPanes.Where(p => p.Args.ViewType == e.ViewType))
            {
                taskPane.View.Visible = false;
            }
        }

        /// <summary>
        /// Calls the method methodName of the plug-in whose Id is pluginId (ids match without regard to
        /// case) with a single null argument.
        /// </summary>
        public void ShowFunction(string pluginId, string methodName)
        {
            // The Id getter is called by reflection; a plug-in without one gives null and matches
            // only a null pluginId.
            var plugin = _plugins.FirstOrDefault(p => string.Equals(Call(p, "get_Id") as string, pluginId, StringComparison.OrdinalIgnoreCase));
            // Nothing happens when no plug-in or public method matches; the target must take
            // exactly one parameter.
            plugin?.GetType().GetMethod(methodName)?.Invoke(plugin, new object[1]);
        }

        /// <summary>
        /// Looks the key up in the add-in's resources, using the culture set on Resources.Culture.
        /// </summary>
        public object GetResourceByKey(string key) => garriTra.Properties.Resources.ResourceManager.GetObject(key, garriTra.Properties.Resources.Culture);

        /// <summary>
        /// When the add-in has no ribbon, this call does nothing.
        /// </summary>
        public void InvalidateControl(string controlId) => _addin.Ribbon?.InvalidateControl(controlId);

        public void ActivateTab(string tabId) => _addin.Ribbon?.ActivateTab(tabId);

        /// <summary>
        /// The culture is applied only when the add-in is ThisAddin, but the whole ribbon is always
        /// invalidated so its callbacks run again.
        /// </summary>
        public void RefreshUi(CultureInfo cultureInfo)
        {
            (_addin as ThisAddin)?.RefreshCultureInfo(cultureInfo);
            _addin.Ribbon?.Invalidate();
        }

        /// <summary>
        /// Enumerates the plug-ins in load order; nothing before Initialize or after Terminate.
        /// </summary>
        public IEnumerator<IPlugin> GetEnumerator() => _plugins.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Prefers a constructor taking (IDialogCoordinator, IPluginHost, IMetroDialogModel) and
        /// passes null as the third argument; otherwise uses the parameterless one. A null type
        /// gives a null DataContext.
        /// </summary>
        private object CreateViewModel(Type viewModelType) =>
            viewModelType == null ? null
            : viewModelType.GetConstructor(new[] { typeof(IDialogCoordinator), typeof(IPluginHost), typeof(IMetroDialogModel) }) != null
                ? Activator.CreateInstance(viewModelType, DialogCoordinator.Instance, this, null)
                : Activator.CreateInstance(viewModelType);

        /// <summary>
        /// X.Views.NameView for X.ViewModels.NameViewModel and back; null when there is none.
        /// </summary>
        private static Type Namesake(Type type, string from, string to) =>
            type?.Assembly.GetType(Regex.Replace(type.FullName, $@"\.{from}s\.(\w+){from}$", $".{to}s.$1{to}"));

        /// <summary>
        /// The lifecycle members of the older plug-ins beyond 005's IPlugin (Enable, Disable, Id).
        /// </summary>
        private static object Call(IPlugin plugin, string method) => plugin.GetType().GetMethod(method, Type.EmptyTypes)?.Invoke(plugin, null);
    }
}
