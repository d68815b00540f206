using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.SlideHelper;
using garriTra.Models.Client;
using garriTra.Models.Client.Session;
using garriTra.Models.OfficeColor;
using garriTra.Models.Plugin;
using garriTra.Plugins.Libraries.Helpers;
using Microsoft.Extensions.Logging;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Newtonsoft.Json;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.Libraries;

/// <summary>
/// 页面桥接用到、树中别处没有的名称: PowerPoint 经由插件宿主(IAddin), 服务端经由 IClient,
/// 下载经由 IDownloadManager.
/// </summary>
public partial class Native
{
    private static ILogger Logger => Mvx.IoCProvider.Resolve<ILogger>();

    private static IClient Client => Mvx.IoCProvider.Resolve<IClient>();

#if DEBUG
    private static bool IsProduction => false;
#else
    private static bool IsProduction => true;
#endif

    /// <summary>
    /// 幻灯片尺寸(EMU)
    /// </summary>
    private static double SlideWidth => PowerPoint.Width * EMU.Point;

    private static double SlideHeight => PowerPoint.Height * EMU.Point;

    private void Log(string message) => Logger.LogInformation(message);

    /// <summary>
    /// 文件被其它程序占用(不能独占打开)
    /// </summary>
    private static bool IsLocked(string filePath)
    {
        if (!File.Exists(filePath)) return false;
        try
        {
            using var stream = File.Open(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            return false;
        }
        catch (IOException)
        {
            return true;
        }
    }

    public partial record GenerateSlide
    {
        public int Id { get; init; }

        public string TaskId { get; init; }

        public string SvgFilePath { get; init; }

        public string Name { get; init; }

        public PositionData Position { get; init; }

        /// <summary>
        /// SVG 文件内容(base64), 没有文件时为 null
        /// </summary>
        public string GetBase64String() =>
            File.Exists(SvgFilePath) ? Convert.ToBase64String(File.ReadAllBytes(SvgFilePath)) : null;
    }

    /// <summary>
    /// 其它插件传入的图示, 带样式信息
    /// </summary>
    public record GenerateDiagramSlide() : GenerateSlide(0, null, null, new List<GeneratePlaceholder>())
    {
        public Dictionary<string, object> Payload { get; init; }
    }

    /// <summary>
    /// 选中的图示导出的预览
    /// </summary>
    public record GenerateSlidePreviewWpf : GenerateSlide
    {
        public GenerateSlidePreviewWpf(string svgFilePath, string colorName, List<ShapeStyle> styles)
            : base(0, null, null, new List<GeneratePlaceholder>())
        {
            SvgFilePath = svgFilePath;
            ColorName = colorName;
            Styles = styles;
        }

        public string ColorName { get; }

        public List<ShapeStyle> Styles { get; }

        [JsonIgnore]
        public object OriginSlide { get; init; }

        public string PackagePath { get; init; }
    }

    /// <summary>
    /// 上次生成的图示
    /// </summary>
    public record GenerateSlideWpf : GenerateSlide
    {
        public GenerateSlideWpf(GeneratedMaster master)
            : base(0, null, null, new List<GeneratePlaceholder>())
        {
            Master = master;
        }

        public GeneratedMaster Master { get; }

        public int BackGroundColorArgb { get; init; }
    }

    public record ShapeStyle(string Name, int FillColor, int LineColor, int TextColor);

    public record Package(DirectoryInfo Folder);

    public record Mask(string Color);

    public record GeneratedMaster(double[] Size, Package PackageFile, Mask Mask, PositionData Area);

    /// <summary>
    /// 位置与尺寸(磅); Size/Position 为 [高, 宽] 与 [左, 上]
    /// </summary>
    public record PositionData
    {
        public double Left { get; init; }

        public double Top { get; init; }

        public double Width { get; init; }

        public double Height { get; init; }

        public double[] Size { get; init; }

        public double[] Position { get; init; }
    }

    public record DownloadProgressPipeMessage(long BytesReceived, long TotalBytesToReceive);

    public record PresentationApply
    {
        public string Id { get; init; }

        public string FilePath { get; init; }

        public string Type { get; init; }

        public string Source { get; init; }

        public string Apply { get; init; }
    }

    public record ColorSchemeApply
    {
        public string Id { get; init; }

        public string FilePath { get; init; }

        public string Type { get; init; }

        public string Apply { get; init; }

        public Native.ColorSchemeScope Scope { get; init; }

        /// <summary>
        /// The bridge's own apply of a colour scheme file to the scope, which the service hands the
        /// file it found.
        /// </summary>
        public Func<Native.ColorSchemeApplyConfig, Task> ApplyFile { get; init; }
    }

    public class ApplyOptions
    {
        /// <summary>
        /// 已打开同一文件时仍重新打开
        /// </summary>
        public bool Override { get; set; }
    }

    public record Option(string Value)
    {
        public static readonly Option Production = new("production");

        public static readonly Option Development = new("development");
    }

    public enum AssetType
    {
        Figure = 1,
    }

    public static class DiagramSetting
    {
        public const string BadKey = "diagram";
    }

    /// <summary>
    /// English Metric Units
    /// </summary>
    public static class EMU
    {
        public const int Point = 12700;

        public const int Centimeter = 360000;
    }

    public static class Texts
    {
        public static class ZhCN
        {
            public const string PresentationDownloadProgress = "模板已下载";
        }
    }

    public static class Setting
    {
        public static class Application
        {
            public static class Diagram
            {
                public static bool KeepTheme { get; set; } = true;

                public static bool Record { get; set; }
            }
        }

        public static class Profile
        {
            public static class BasicInfo
            {
                public static int ServiceLevel { get; set; }
            }
        }
    }

    public static class Levels
    {
        public static Level Get(int serviceLevel) => new(serviceLevel);

        public record Level(int Value)
        {
            public Option ToOption(string suffix) => new($"level{Value}{suffix}");
        }
    }

    /// <summary>
    /// 调试跟踪
    /// </summary>
    public static class HotPatch
    {
        public static void Bounce(string message) => Logger.LogTrace(message);
    }

    /// <summary>
    /// 插件之间的消息
    /// </summary>
    public class PluginInternalMessage(object sender, string json) : MvxMessage(sender)
    {
        public string Json { get; } = json;
    }

    public static class PluginInternalAgent
    {
        public static void Broadcast(string json) =>
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(typeof(PluginInternalAgent), new PluginInternalMessage(typeof(PluginInternalAgent), json));
    }

    /// <summary>
    /// 插入记录推送到服务端
    /// </summary>
    public static class Insertion
    {
        public static async Task InsertAsync(int assetType, int assetId, string path = null, string name = null, string type = null, int eventId = 0, object extensions = null) =>
            await Client.Request<Response<object>>(HttpMethod.Post, "Insertion", new { assetType, assetId, path, name, type, eventId, extensions });
    }

    /// <summary>
    /// 服务端列出的上传项; Data2 为其母版(JSON)
    /// </summary>
    public record UploadedItem(string Id, string Title, string Data2);

    public static class UploadHelper
    {
        /// <summary>
        /// Waits on a pool thread, so a caller on the UI thread does not block the reply.
        /// </summary>
        public static List<UploadedItem> GetUploads(string type, string url) =>
            Task.Run(() => Client.Request<Response<List<UploadedItem>>>(HttpMethod.Get, url ?? $"Uploads/{type}")).GetAwaiter().GetResult()?.Body ?? [];
    }

    public static class MasterImageConverter
    {
        /// <summary>
        /// SVG 的宽高(width/height, 否则 viewBox)
        /// </summary>
        public static Size GetSizeFromSvgFile(string svgFilePath)
        {
            var root = XDocument.Load(svgFilePath).Root!;
            double Length(string name) => double.TryParse(new string(((string)root.Attribute(name) ?? "").TakeWhile(c => char.IsDigit(c) || c == '.').ToArray()), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var value) ? value : 0;
            var width = Length("width");
            var height = Length("height");
            if (width > 0 && height > 0) return new Size(width, height);
            var viewBox = ((string)root.Attribute("viewBox") ?? "0 0 0 0").Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(v => double.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            return new Size(viewBox[2], viewBox[3]);
        }
    }

    /// <summary>
    /// 上传的母版
    /// </summary>
    public static class Data
    {
        public static class Uploaded
        {
            public abstract class Master
            {
                public string Id { get; set; }

                public string Url { get; set; }

                public Metadata Metadata { get; set; }

                public string Local { get; set; }

                public string PreviewImage { get; set; }

                public string PreviewImageFile { get; set; }

                /// <summary>
                /// 已下载到本地的文件, 没有时为 null
                /// </summary>
                public string ResolveDefaultLocalPresentationPath() =>
                    string.IsNullOrEmpty(Url) ? null : global::garriTra.Client.Core.Download.Config.GetDownloadCachePath(Url) is var path && File.Exists(path) ? path : null;

                protected static T Parse<T>(string json) where T : Master => JsonConvert.DeserializeObject<T>(json ?? "{}");
            }

            public class ShapeMaster : Master
            {
                public static ShapeMaster Parse(string json) => Parse<ShapeMaster>(json);
            }

            public class PictureMaster : Master
            {
                public static PictureMaster Parse(string json) => Parse<PictureMaster>(json);
            }

            public class SlideMaster : Master
            {
                public static SlideMaster Parse(string json) => Parse<SlideMaster>(json);
            }

            public class ScenesMaster : Master
            {
                public static ScenesMaster Parse(string json) => Parse<ScenesMaster>(json);
            }

            public class ColorSchemeMaster : Master
            {
                public static ColorSchemeMaster Parse(string json) => Parse<ColorSchemeMaster>(json);
            }
        }
    }

    public record Metadata(PositionData Area, string Cdn);

    public static class Worksheet
    {
        public static class Presentation
        {
            /// <summary>
            /// 应用的模板: 名称与页数
            /// </summary>
            public record UsagePresentation(string View, int Scenes);
        }
    }

    /// <summary>
    /// 当前 PowerPoint(插件宿主的 Application)
    /// </summary>
    private static class PowerPoint
    {
        public static Microsoft.Office.Interop.PowerPoint.Application Application => Mvx.IoCProvider.Resolve<IAddin>().Application;

        public static bool IsSupported => Mvx.IoCProvider.TryResolve<IAddin>(out var addin) && addin.Application != null;

        public static double Width => Application.ActivePresentation.GetSlideSize().Width;

        public static double Height => Application.ActivePresentation.GetSlideSize().Height;

        /// <summary>
        /// 新的临时包目录
        /// </summary>
        public static Package CreatePackage() =>
            new(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), nameof(garriTra), Path.GetRandomFileName())));

        public static class Preferences
        {
            public static GeneratedMaster LastGeneratedMaster { get; set; }
        }
    }

    /// <summary>
    /// 不支持的文件(记入日志)
    /// </summary>
    public static class Notifications
    {
        public static void ShowNotSupported(string filePath) => Logger.LogWarning($"Not supported: {filePath}");
    }

    /// <summary>
    /// 锁定画布中各形状的位置(EMU, 相对画布原点), 按顺序应用到选中的形状, 以选区左上角为原点
    /// </summary>
    private static void UpdateCanvasLayout(XElement canvas, Microsoft.Office.Interop.PowerPoint.Application application)
    {
        var selected = application.ActiveWindow?.Selection.GetSelectedShapeRange(false);
        if (selected == null) return;

        XNamespace a = "http://schemas.openxmlformats.org/drawingml/2006/main";
        var origin = canvas.Element(canvas.Name.Namespace + "grpSpPr")?.Element(a + "xfrm")?.Element(a + "chOff");
        double Emu(XElement element, string name) => (double?)element?.Attribute(name) ?? 0;
        var frames = canvas.Elements().Where(o => o.Name.LocalName is "sp" or "pic" or "grpSp")
            .Select(o => o.Descendants(a + "xfrm").FirstOrDefault()).Where(o => o != null).ToList();
        var left = selected.Left;
        var top = selected.Top;
        foreach (var (shape, frame) in selected.OfType<Shape>().Zip(frames, (shape, frame) => (shape, frame)))
        {
            shape.Left = left + (float)((Emu(frame.Element(a + "off"), "x") - Emu(origin, "x")) / EMU.Point);
            shape.Top = top + (float)((Emu(frame.Element(a + "off"), "y") - Emu(origin, "y")) / EMU.Point);
            shape.Width = (float)(Emu(frame.Element(a + "ext"), "cx") / EMU.Point);
            shape.Height = (float)(Emu(frame.Element(a + "ext"), "cy") / EMU.Point);
        }
    }

    public static class Coordinator
    {
        public static DiagramService DiagramService { get; } = new();

        public static SettingService SettingService { get; } = new();

        public static PresentationService PresentationService { get; } = new();

        public static StatisticsService StatisticsService { get; } = new();

        public static ColorSchemeService ColorSchemeService { get; } = new();
    }

    public record AssetInfo(string TempId, int? TemzoneId);

    public class DiagramService
    {
        public AssetInfo GetAssetInfo(int assetId) =>
            Task.Run(() => Client.Request<Response<AssetInfo>>(HttpMethod.Get, $"Diagram/{assetId}")).GetAwaiter().GetResult()?.Body;
    }

    public record RecentItem(string Path);

    public class SettingService
    {
        public List<RecentItem> RecentIcons { get; } = [];

        public List<RecentItem> RecentInserts { get; } = [];
    }

    public class PresentationService
    {
        /// <summary>
        /// 打开模板(本地文件, 否则按 id 下载到缓存的文件), 返回其使用情况
        /// </summary>
        public async Task<IEnumerable<object>> ApplyAsync(string id, Action<ApplyOptions> configure, CancellationToken token, PresentationApply apply)
        {
            var options = new ApplyOptions();
            configure?.Invoke(options);
            var filePath = File.Exists(apply.FilePath) ? apply.FilePath : global::garriTra.Client.Core.Download.Config.GetDownloadCachePath(id);
            if (!File.Exists(filePath)) throw new FileNotFoundException(Properties.Resources.PhraseFileNotFound, filePath);

            token.ThrowIfCancellationRequested();
            var application = PowerPoint.Application;
            var presentation = options.Override
                ? null
                : application.Presentations.OfType<Microsoft.Office.Interop.PowerPoint.Presentation>().FirstOrDefault(o => string.Equals(o.FullName, filePath, StringComparison.OrdinalIgnoreCase));
            // 不可写、无标题、带窗口打开, 保存时另选路径
            presentation ??= application.Presentations.Open(filePath, MsoTriState.msoFalse, MsoTriState.msoTrue, MsoTriState.msoTrue);
            await Task.CompletedTask;
            return [new Worksheet.Presentation.UsagePresentation(presentation.Name, presentation.Slides.Count)];
        }
    }

    public class Statistics
    {
        public object ToPptTempDesign(string licenseType, string view, int? scenes) =>
            new { @event = "PptTempDesign", licenseType, view, scenes };
    }

    public class StatisticsService
    {
        public async Task Record(Func<Statistics, object> record, string id, Option option) =>
            await Client.Request<Response<object>>(HttpMethod.Post, "Statistics", new { id, option = option.Value, data = record(new Statistics()) });
    }

    public class ColorSchemeService
    {
        /// <summary>
        /// 配色文件(本地的或下载缓存的)交给页面桥接按范围应用
        /// </summary>
        public async Task ApplyAsync(string id, Microsoft.Office.Interop.PowerPoint.Application application, Action<ApplyOptions> configure, ColorSchemeApply apply)
        {
            configure?.Invoke(new ApplyOptions());
            var filePath = File.Exists(apply.FilePath) ? apply.FilePath : global::garriTra.Client.Core.Download.Config.GetDownloadCachePath(id);
            if (!File.Exists(filePath)) throw new FileNotFoundException(Properties.Resources.PhraseFileNotFound, filePath);

            await apply.ApplyFile(new Native.ColorSchemeApplyConfig(filePath, apply.Scope));
        }
    }
}

/// <summary>
/// 页面桥接用到的扩展方法
/// </summary>
public static class NativeExtensions
{
    public static void Log(this Exception exception) => Mvx.IoCProvider.Resolve<ILogger>().LogError(exception, exception.Message);

    /// <summary>
    /// 上报(记入日志, 级别高于 Log)
    /// </summary>
    public static void Submit(this Exception exception) => Mvx.IoCProvider.Resolve<ILogger>().LogCritical(exception, exception.Message);

    /// <summary>
    /// 下载(按地址), 返回缓存文件路径
    /// </summary>
    public static async Task<string> DownloadAsync(this IDownloadManager downloadManager, string url, IProgress<Native.DownloadProgressPipeMessage> progress = null) =>
        (await downloadManager.Download(url, null, p => progress?.Report(new Native.DownloadProgressPipeMessage(p.BytesReceived, p.TotalBytesToReceive)))).fullPath;

    /// <summary>
    /// 地址对应的本地缓存文件
    /// </summary>
    public static string Url(this IDownloadManager downloadManager, string url) =>
        string.IsNullOrEmpty(url) ? null : global::garriTra.Client.Core.Download.Config.GetDownloadCachePath(url);

    /// <summary>
    /// 移到指定的层次位置
    /// </summary>
    public static void SetZOrderPosition(this Shape shape, int position)
    {
        for (var i = shape.ZOrderPosition; i > position; i--) shape.ZOrder(MsoZOrderCmd.msoSendBackward);
        for (var i = shape.ZOrderPosition; i < position; i++) shape.ZOrder(MsoZOrderCmd.msoBringForward);
    }

    /// <summary>
    /// 复制到剪贴板并读回
    /// </summary>
    public static System.Windows.IDataObject ToDataObject(this Shape shape)
    {
        shape.Copy();
        return System.Windows.Clipboard.GetDataObject();
    }

    /// <summary>
    /// Office 图形(GVML)格式的剪贴板数据
    /// </summary>
    public static MemoryStream ToMemoryStream(this System.Windows.IDataObject dataObject) =>
        dataObject?.GetData("Art::GVML ClipFormat") as MemoryStream;

    /// <summary>
    /// GVML 包中的锁定画布(lc:lockedCanvas)
    /// </summary>
    public static void ParseLockedCanvas(this MemoryStream stream, Action<XElement> handle)
    {
        if (stream == null) return;

        using var archive = new System.IO.Compression.ZipArchive(stream, System.IO.Compression.ZipArchiveMode.Read);
        foreach (var entry in archive.Entries.Where(o => o.FullName.EndsWith(".xml")))
        {
            using var entryStream = entry.Open();
            var canvas = XDocument.Load(entryStream).Descendants().FirstOrDefault(o => o.Name.LocalName == "lockedCanvas");
            if (canvas == null) continue;
            handle(canvas);
            return;
        }
    }

    /// <summary>
    /// 切到可编辑幻灯片的视图(普通视图)
    /// </summary>
    public static void EnsureSlideView(this Microsoft.Office.Interop.PowerPoint.Application application)
    {
        var window = application.ActiveWindow;
        if (window.ViewType != PpViewType.ppViewNormal && window.ViewType != PpViewType.ppViewSlide)
            window.ViewType = PpViewType.ppViewNormal;
    }

    /// <summary>
    /// 图片填充选中的形状; 没有选中形状时插入到选中的幻灯片
    /// </summary>
    public static void ApplyPicture(this Selection selection, string filePath)
    {
        var shapes = selection.GetSelectedShapeRange(false);
        if (shapes != null && shapes.Count > 0)
        {
            foreach (var shape in shapes.OfType<Shape>()) shape.Fill.UserPicture(filePath);
            return;
        }

        selection.SlideRange[1].Shapes.AddPicture(filePath, MsoTriState.msoFalse, MsoTriState.msoTrue, 0, 0).Select();
    }

    public static string Parent(this string path) => Path.GetDirectoryName(path);

    /// <summary>
    /// 组合的第一个子形状, 不是组合时为自身
    /// </summary>
    public static Shape GetFirstChild(this Shape shape) =>
        shape.Type == MsoShapeType.msoGroup && shape.GroupItems.Count > 0 ? shape.GroupItems[1] : shape;

    /// <summary>
    /// 所在组合, 没有时为 null
    /// </summary>
    public static Shape GetParent(this Shape shape) =>
        shape.Child == MsoTriState.msoTrue ? shape.ParentGroup : null;

    /// <summary>
    /// 所在组合各子形状的样式; middle 为最靠近组合中心的子形状
    /// </summary>
    public static List<Native.ShapeStyle> GetStyleFromChildren(this Shape shape, out Shape middle)
    {
        middle = null;
        var parent = shape.GetParent();
        if (parent == null) return null;

        var children = parent.GroupItems.OfType<Shape>().ToList();
        var centre = new Point(parent.Left + parent.Width / 2, parent.Top + parent.Height / 2);
        middle = children.OrderBy(o => (new Point(o.Left + o.Width / 2, o.Top + o.Height / 2) - centre).Length).FirstOrDefault();
        return children.Select(o => o.GetStyleFromSelf(out _)[0]).ToList();
    }

    /// <summary>
    /// 自身的样式; textStyle 为文字颜色(没有文字时为 null)
    /// </summary>
    public static List<Native.ShapeStyle> GetStyleFromSelf(this Shape shape, out int? textStyle)
    {
        textStyle = shape.HasTextFrame == MsoTriState.msoTrue && shape.TextFrame.HasText == MsoTriState.msoTrue
            ? shape.TextFrame.TextRange.Font.Color.RGB
            : null;
        return [new Native.ShapeStyle(shape.Name, shape.Fill.ForeColor.RGB, shape.Line.ForeColor.RGB, textStyle ?? 0)];
    }
}
