using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using AddinExpress.MSO;
using garriTra.Core;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Models.Plugin;
using garriTra.ViewModels.Settings;
using Microsoft.Extensions.Logging;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using MvvmCross.Navigation;
using IRibbonUI = AddinExpress.MSO.IRibbonUI;
using Version = garriTra.Helpers.ApplicationHelper.Version;

namespace garriTra;

/// <summary>
/// 加载项模块: PowerPoint 通过 ProgId garriTra.Public 创建它; 启动时建立 IoC 容器, 按序号创建并初始化插件,
/// 提供功能区 XML, 并把功能区回调转给声明了 "控件Id_回调名" 方法的插件
/// </summary>
[ComVisible(true)]
[Guid(ThisAddinRegistry.Guid)]
[ProgId(ThisAddinRegistry.ProgId)]
[DisplayName(ProductInfos.Name)]
[Description(ProductInfos.Description)]
public class ThisAddin : ADXAddinModule, IAddin, IAddinModule, IRibbonExtensibility
{
    private const string RibbonResourceName = "garriTra.Ribbon.Ribbon.xml";

    private readonly TaskCompletionSource<bool> _started = new TaskCompletionSource<bool>();

    private readonly IContainer components = new Container();

    public ThisAddin()
    {
        AppEvents = new ADXPowerPointAppEvents();
        KeyboardShortcut = new ADXKeyboardShortcut();
        TaskPanesManager = new AddinExpress.PP.ADXPowerPointTaskPanesManager(components);
        BindingAdxHostWindow = new HostWindow(new ADXHostWindow());
        AddinInitialize += ThisAddin_AddinInitialize;
        AddinBeforeFinalize += ThisAddin_AddinBeforeFinalize;
    }

    /// <summary>
    /// Completes when every plug-in has been built and initialised at start-up; faults with the
    /// first error that stopped the start-up.
    /// </summary>
    public Task Started => _started.Task;

    public ADXAddinModule Instance => this;

    public Application Application => HostApplication as Application;

    public Application App => Application;

    public Application PowerPoint => Application;

    public Application PowerPointApp => Application;

    public Application PowerpointApp => Application;

    public Application PpApp => Application;

    public Application ApplicationObject => Application;

    public Application Context => Application;

    public IAddinModule Module => this;

    public ADXAddinModule ActiveApplication => this;

    public ADXAddinModule Host => this;

    public IRibbonUI Ribbon => RibbonUI;

    public ADXPowerPointAppEvents AppEvents { get; }

    public ADXKeyboardShortcut KeyboardShortcut { get; }

    public AddinExpress.PP.ADXPowerPointTaskPanesManager TaskPanesManager { get; }

    public IAdxHostWindow BindingAdxHostWindow { get; }

    public Version Version => this.GetVersion();

    public int ActiveWindowsVersion => Environment.OSVersion.Version.Major;

    public int AppCoreVersion => typeof(ThisAddin).Assembly.GetName().Version.Major;

    public DocumentWindow Document => GetActiveWindow();

    public Selection Selection => GetActiveWindow()?.Selection;

    public List<IPlugin> Plugins { get; } = new List<IPlugin>();

    public DocumentWindow GetActiveWindow() => Application?.Windows.Count > 0 ? Application.ActiveWindow : null;

    public T IoCConstruct<T>() where T : class => Mvx.IoCProvider.IoCConstruct<T>();

    private async void ThisAddin_AddinInitialize(object sender, EventArgs e)
    {
        try
        {
            // 日志: 两个记录器写到日志目录, 出错时由错误窗口显示
            var errorDisplay = new Themes.Extensions.Controls.ErrorDisplay();
            IoC.Logger.Initialize(errorDisplay);
            Logger.Log.Initialize(errorDisplay);

            // PowerPoint 中没有 WPF 应用, 由它建立 IoC 容器; 已有容器(宿主先建好的)时沿用
            // 先载入各部件, 应用的设置才能找到它们的视图
            var pluginTypes = GetPluginTypes().ToList();
            if (Mvx.IoCProvider == null)
            {
                CreateApplication();
            }
            Mvx.IoCProvider.RegisterSingleton<IAddin>(this);

            // 界面语言: 设置中选定的语言, 未选时跟随系统
            var language = Properties.Settings.Default.Language;
            RefreshCultureInfo(string.IsNullOrEmpty(language) ? null : new CultureInfo(language));

            // 某个插件无法创建或初始化时记录下来, 其余插件照常启动
            Mvx.IoCProvider.TryResolve(out ILogger logger);
            foreach (var type in pluginTypes)
            {
                try
                {
                    Plugins.Add((IPlugin)Mvx.IoCProvider.IoCConstruct(type));
                }
                catch (Exception ex)
                {
                    logger?.LogError(ex, "plug-in {0} could not be built", type.FullName);
                }
            }
            foreach (var plugin in Plugins)
            {
                try
                {
                    await plugin.Initialize();
                }
                catch (Exception ex)
                {
                    logger?.LogError(ex, "plug-in {0} could not be initialised", plugin.GetType().FullName);
                }
            }
            _started.TrySetResult(true);
        }
        catch (Exception ex)
        {
            _started.TrySetException(ex);
        }
    }

    private async void ThisAddin_AddinBeforeFinalize(object sender, EventArgs e)
    {
        // 与启动相反的顺序结束插件; 某个插件结束出错时记录下来, 其余插件照常结束
        Mvx.IoCProvider.TryResolve(out ILogger logger);
        foreach (var plugin in Enumerable.Reverse(Plugins).ToList())
        {
            try
            {
                await plugin.Terminate();
            }
            catch (Exception ex)
            {
                logger?.LogError(ex, "plug-in {0} could not be terminated", plugin.GetType().FullName);
            }
        }
    }

    /// <summary>
    /// The [Plugin(n)] classes of the add-in and of the parts beside it, in index order.
    /// </summary>
    private static IEnumerable<Type> GetPluginTypes() =>
        PartAssemblies().SelectMany(LoadableTypes)
            .Select(type => (type, attribute: PluginAttributeOf(type)))
            .Where(a => a.attribute != null)
            .OrderBy(a => a.attribute.Index)
            .Select(a => a.type);

    /// <summary>
    /// The add-in's assembly, then the parts (garriTra.*.dll) in its folder; a part that cannot be
    /// loaded is skipped.
    /// </summary>
    private static IEnumerable<Assembly> PartAssemblies()
    {
        var addin = typeof(ThisAddin).Assembly;
        yield return addin;
        foreach (var file in Directory.GetFiles(Path.GetDirectoryName(addin.Location), "garriTra.*.dll"))
        {
            Assembly part = null;
            try
            {
                part = Assembly.LoadFrom(file);
            }
            catch (Exception)
            {
            }
            if (part != null && part != addin)
            {
                yield return part;
            }
        }
    }

    /// <summary>
    /// The types of the assembly that can be loaded (where no WPF is installed, its windows cannot).
    /// </summary>
    internal static IEnumerable<Type> LoadableTypes(Assembly assembly)
    {
        try
        {
            return assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException ex)
        {
            return ex.Types.Where(type => type != null);
        }
    }

    /// <summary>
    /// The [Plugin(n)] of a plug-in class, else null; a type whose base or attributes cannot be
    /// loaded (a window where no WPF is installed) is no plug-in.
    /// </summary>
    private static PluginAttribute PluginAttributeOf(Type type)
    {
        try
        {
            return !type.IsAbstract && typeof(IPlugin).IsAssignableFrom(type) ? type.GetCustomAttribute<PluginAttribute>() : null;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// The WPF application of the add-in; its setup creates the MvvmCross container.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CreateApplication()
    {
        // 加载项中没有主窗口, 关闭最后一个窗口时应用不退出
        var application = new Themes.Extensions.Mvx.Views.MetroMvxApplication { ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown };
        application.InitializeTheme();
        application.ChangeTheme(GetThemeKind() == ThemeKind.Dark ? Themes.Core.ColorVariation.Dark : Themes.Core.ColorVariation.Light);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    public string GetCustomUI(string RibbonID)
    {
        using var stream = typeof(ThisAddin).Assembly.GetManifestResourceStream(RibbonResourceName);
        using var reader = new StreamReader(stream);
        return reader.ReadToEnd();
    }

    /// <summary>
    /// Finds the plug-in that serves the callback <paramref name="method"/> (OnAction when null) of
    /// the control <paramref name="id"/>: target becomes that plug-in and method the full name of
    /// its "控件Id_回调名" method (a numbered id such as RibbonButtonLibraries1 also finds the method of
    /// RibbonButtonLibraries); a plug-in that holds plug-ins (the MEF plug-in host) is searched with
    /// them; target stays null when no plug-in serves it.
    /// </summary>
    public void OnCallEvent(string id, object context, string tag, ref object target, ref string method)
    {
        // 在线按钮按序号命名 (RibbonButtonLibraries1...), 它们的回调由不带序号的方法提供
        var callback = method ?? "OnAction";
        foreach (var name in new[] { $"{id}_{callback}", $"{id?.TrimEnd("0123456789".ToCharArray())}_{callback}" })
        {
            target = Plugins.SelectMany(plugin => (plugin as IEnumerable<IPlugin> ?? Enumerable.Empty<IPlugin>()).Prepend(plugin)).Cast<object>().Append(this).FirstOrDefault(handler => handler.GetType().GetMethod(name) != null);
            if (target != null)
            {
                method = name;
                return;
            }
        }
        method = null;
    }

    private object Route(string callback, IRibbonControl control, params object[] arguments)
    {
        object target = null;
        var method = callback;
        OnCallEvent(control.Id, control.Context, control.Tag, ref target, ref method);
        if (target == null)
        {
            return null;
        }
        var info = target.GetType().GetMethod(method);
        var values = new object[] { control }.Concat(arguments).Take(info.GetParameters().Length).ToArray();
        return info.Invoke(target, values);
    }

    /// <summary>
    /// The settings window, with every [MetroSettings] page.
    /// </summary>
    public async void RibbonButtonSettings_OnAction(IRibbonControl control) =>
        await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ViewModels.SettingsViewModel>();

    public System.Drawing.Bitmap RibbonButtonSettings_GetImage(IRibbonControl control) => Properties.ResourcesEx.RibbonButtonSettings_Image;

    public void OnAction(IRibbonControl control) => Route("OnAction", control);

    public void OnToggleAction(IRibbonControl control, bool pressed) => Route("OnAction", control, pressed);

    public bool GetPressed(IRibbonControl control) => Route("GetPressed", control) as bool? ?? false;

    public bool GetVisible(IRibbonControl control) => Route("GetVisible", control) as bool? ?? true;

    public bool GetEnabled(IRibbonControl control) => Route("GetEnabled", control) as bool? ?? true;

    /// <summary>
    /// A control whose plug-in gives no label takes the resource "控件Id_Label", else its id.
    /// </summary>
    public string GetLabel(IRibbonControl control) =>
        Route("GetLabel", control) as string
        ?? Properties.Resources.ResourceManager.GetString(control.Id + "_Label", Properties.Resources.Culture)
        ?? control.Id;

    /// <summary>
    /// A control whose plug-in gives no image takes the resource "控件Id_Image", if there is one.
    /// </summary>
    public object GetImage(IRibbonControl control) =>
        Route("GetImage", control)
        ?? Properties.ResourcesEx.ResourceManager.GetObject(control.Id + "_Image", Properties.Resources.Culture);

    public string GetDescription(IRibbonControl control) => Route("GetDescription", control) as string;

    public string GetScreentip(IRibbonControl control) => Route("GetScreentip", control) as string;

    public string GetSupertip(IRibbonControl control) => Route("GetSupertip", control) as string;

    public string GetContent(IRibbonControl control) => Route("GetContent", control) as string;

    /// <summary>
    /// Sets the UI culture of the add-in's threads and resources; false when it is already in use.
    /// </summary>
    public bool RefreshCultureInfo(CultureInfo cultureInfo)
    {
        cultureInfo ??= CultureInfo.InstalledUICulture;
        // 各部件的本地化资源表 (欢迎页的文字和图片) 也换成这一语言
        Themes.Core.LocalizationManager.Instance.Culture = cultureInfo;
        if (Equals(Properties.Resources.Culture ?? CultureInfo.CurrentUICulture, cultureInfo))
        {
            return false;
        }
        Properties.Resources.Culture = cultureInfo;
        CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
        Thread.CurrentThread.CurrentUICulture = cultureInfo;
        return true;
    }

    /// <summary>
    /// Uses the chosen language for every text of the add-in from now on.
    /// </summary>
    public void SetCommentForceLanguageID(CultureInfo cultureInfo) => RefreshCultureInfo(cultureInfo);

    public ThemeKind GetThemeKind() =>
        Enum.TryParse(Properties.Settings.Default.Theme, out ThemeKind kind) ? kind : ThemeKind.Auto;

    public void SetThemeKind(ThemeKind kind)
    {
        Properties.Settings.Default.Theme = kind.ToString();
        Properties.Settings.Default.Save();
        ApplyTheme(kind == ThemeKind.Dark ? Themes.Core.ColorVariation.Dark : Themes.Core.ColorVariation.Light);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void ApplyTheme(Themes.Core.ColorVariation colorVariation) =>
        (System.Windows.Application.Current as Themes.Extensions.Mvx.Views.MetroMvxApplication)?.ChangeTheme(colorVariation);

    /// <summary>
    /// The AddinExpress host window seen through the add-in's own contract.
    /// </summary>
    private sealed class HostWindow : IAdxHostWindow
    {
        public HostWindow(ADXHostWindow window)
        {
            window.ADXPaneDestroy += (sender, control, inDocument) => ADXPaneDestroy?.Invoke(sender, control, inDocument);
        }

        public event Action<object, object, object> ADXPaneDestroy;
    }
}
