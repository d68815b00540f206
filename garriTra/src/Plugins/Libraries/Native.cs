/*
 * Exposes COM-visible entry points for the add-in's "Libraries" plugin. Each entry point takes a
 * `Message` and passes it to `NativeHelper.Try` together with a typed async handler, which does
 * the PowerPoint-side work. That work covers broadcasting diagram payloads and recording them on
 * the server, reading a selected embedded diagram back into a preview config, and applying
 * templates and colour schemes. It also adds or replaces shapes, pictures, media and slides, and
 * lists uploads as parsed master records. When an upload listing finds a master with no stored
 * size, it rescales the stored area to the current slide with `ComputeFittedRect`. The only
 * instance state is the two injected services; everything else goes through static services such
 * as `Coordinator`, `PowerPoint` and `Setting`.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using AddinExpress.MSO;
using AddinExpress.PP;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using garriTra.Models.Client;
using garriTra.Models.Plugin;
using garriTra.Plugins.Libraries.Shared;
using garriTra.Utils;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Newtonsoft.Json;
using AlignType = AddinExpress.MSO.AlignType;
using Message = garriTra.Models.Plugin.INative.Message;
using Path = System.IO.Path;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Size = System.Windows.Size;
using Slide = Microsoft.Office.Interop.PowerPoint.Slide;
using View = Microsoft.Office.Interop.PowerPoint.View;

namespace garriTra.Plugins.Libraries;

/// <summary>
/// Libraries互动类
/// </summary>
[garriTra.Models.Plugin.Native("Libraries")]
[System.Runtime.InteropServices.ComVisible(true)]
[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
public partial class Native : INative
{
    /// <summary>
    /// Used only to find the single `Plugin` among the add-in's plugins when ribbon controls are
    /// refreshed.
    /// </summary>
    private readonly IAddin addin;
    /// <summary>
    /// Fetches a package by id when its local file is missing, downloads SVGs from the CDN to
    /// recompute sizes, and maps preview image addresses to local files.
    /// </summary>
    private readonly IDownloadManager downloadManager;

    public Native(IAddin addin, IDownloadManager downloadManager)
    {
        this.addin = addin;
        this.downloadManager = downloadManager;
    }

    #region RefreshRibbonControls

    /// <summary>
    /// Calls the parameterless `Try` overload, so the message carries no typed payload for this
    /// command.
    /// </summary>
    public object RefreshRibbonControls(Message config) => NativeHelper.Try(config, RefreshRibbonControlsAsync);

    private async Task RefreshRibbonControlsAsync()
    {
        // `Single()` throws when the add-in holds zero or several `Plugin` instances; that
        // exception propagates to the caller's `Try` wrapper.
        await addin.Plugins.OfType<Plugin>().Single().RefreshRibbonControls();
    }

    #endregion RefreshRibbonControls

    #region Diagram

    /// <summary>
    /// 处理其它插件调用增加图示的命令
    /// </summary>
    /// <param name="config"></param>
    public object AddDiagram(Message config) => NativeHelper.Try<GenerateSlide>(config, AddDiagramAsync);

    /// <summary>
    /// Reads the current selection (or the last generated master) and returns it as a
    /// `GenerateSlide` config.
    /// </summary>
    public object GetDiagram(Message config) => NativeHelper.Try<GenerateSlide>(config, GetDiagramAsync);


    /// <summary>
    /// 处理其它插件调用增加图示的命令，异步
    /// </summary>
    /// <param name="generateSlide">生成幻灯片所需要的配置</param>
    private async Task AddDiagramAsync(GenerateSlide generateSlide)
    {
        // The same id goes into the broadcast payload and also gates the server push below, where
        // only positive ids are always pushed.
        var assetId = generateSlide.Id;
        // Read once so the payload's `option` and the production check for the server push cannot
        // disagree.
        var isProduction = IsProduction;

        // 推送当前插入的（本地）
        try
        {
            // Picks the production or development option; only its `Value` is sent in the payload.
            var option = isProduction
                ? Option.Production
                : Option.Development;

            // Width and height are slide sizes divided by `EMU.Centimeter` and cast to `int`, so
            // fractions are truncated (for example 33.87 becomes 33).
            var payload = new Dictionary<string, object>
            {
                ["type"] = DiagramSetting.BadKey,
                ["assetId"] = assetId,
                ["width"] = (int)(SlideWidth / EMU.Centimeter),
                ["height"] = (int)(SlideHeight / EMU.Centimeter),
                ["keepTheme"] = Setting.Application.Diagram.KeepTheme,
                ["buffer"] = generateSlide.GetBase64String(),
                ["taskId"] = generateSlide.TaskId,
                ["option"] = option.Value
            };

            // 支持传入一些样式信息
            if (generateSlide is GenerateDiagramSlide { Payload: { } payload2 })
            {
                // Merges extra style entries without overwriting: a key already set above, such as
                // `assetId` or `buffer`, keeps its base value and only new keys are added.
                foreach (var pair in payload2)
                {
                    if (!payload.ContainsKey(pair.Key))
                    {
                        payload[pair.Key] = pair.Value;
                    }
                }
            }

            // The serialized dictionary becomes the single string that is broadcast to other
            // plugins.
            var json = JsonConvert.SerializeObject(payload);


            HotPatch.Bounce($"load diagram: {json}");

            // Broadcasts the JSON text; any exception here is caught below, so the server push
            // still runs after a failed broadcast.
            PluginInternalAgent.Broadcast(json);

            HotPatch.Bounce("broadcast end");
        }
        catch (Exception ex)
        {
            // 不影响主流程
            ex.Log();
        }

        // Pushes to the server only in production, and then only for a positive asset id or when
        // diagram recording is enabled; for example, id 0 with `Record` off skips this block.
        if (isProduction && (assetId > 0 || Setting.Application.Diagram.Record))
        {
            // 同时推送到服务端
            try
            {
                HotPatch.Bounce($"load diagram: {assetId}");

                // Both stay null when `DiagramService` is null, the asset is unknown or the lookup
                // throws; they are still sent in `extensions`, as nulls.
                int? pageId = null;
                string tempId = null;

                try
                {
                    var assetInfo = Coordinator.DiagramService?.GetAssetInfo(assetId);
                    if (assetInfo != null)
                    {
                        tempId = assetInfo.TempId;
                        pageId = assetInfo.TemzoneId;
                    }
                }
                catch (Exception ex)
                {
                    // 不影响主流程
                    ex.Log();
                }

                // `type` is the runtime class name of the config, so a `GenerateDiagramSlide`
                // argument is recorded as "GenerateDiagramSlide" rather than "GenerateSlide".
                await Insertion.InsertAsync((int)AssetType.Figure, assetId, path: generateSlide.SvgFilePath, name: generateSlide.Name, type: generateSlide.GetType().Name, eventId: 0, extensions: new
                {
                    pageId,
                    tempId
                });

                HotPatch.Bounce($"load diagram end: {assetId}");
            }
            catch (Exception ex)
            {
                // Insert failures are submitted and logged but not rethrown, so `AddDiagram`
                // completes even when the server push fails.
                ex.Submit();
                // 不影响主流程
                ex.Log();
            }
        }
    }

    /// <summary>
    /// 获取Diagram的配置项
    /// </summary>
    /// <returns></returns>
    private async Task<GenerateSlide> GetDiagramAsync()
    {
        // The awaited task is already complete, so the whole method body runs synchronously on the
        // calling thread.
        await Task.CompletedTask;

        // Selection is null when PowerPoint is unsupported; every later access is
        // null-conditional, so that case falls through to the last-generated-master path.
        var selection = PowerPoint.IsSupported ? PowerPoint.Application.ActiveWindow.Selection : default;
        // A shape range is read only for shape or text selections; for a slide selection it stays
        // null.
        var shapeRange = selection?.Type == PpSelectionType.ppSelectionShapes || selection?.Type == PpSelectionType.ppSelectionText
            ? selection.ShapeRange
            : null;
        // COM collections are 1-based, so `[1]` is the only shape when exactly one is selected.
        var currentOrDefault = (selection?.Type == PpSelectionType.ppSelectionShapes || selection?.Type == PpSelectionType.ppSelectionText || selection?.Type == PpSelectionType.ppSelectionSlides) && shapeRange?.Count == 1
            ? shapeRange[1]
            : default;

        // Falls back to the single selected child shape (a shape picked inside a group) and then
        // descends with `GetFirstChild` on whichever shape was found.
        var current = (currentOrDefault is { } range ?
            range
            : (selection?.HasChildShapeRange ?? false)
                             && selection!.Type == PpSelectionType.ppSelectionShapes
                             && selection.ShapeRange.Count == 1
                ? selection.ChildShapeRange[1]
                : null)
            ?.GetFirstChild();

        // Only an embedded OLE object with this exact ProgID is treated as an existing diagram;
        // any other selection uses the stored master instead.
        if (current is { Type: MsoShapeType.msoEmbeddedOLEObject, OLEFormat.ProgID: "Iconswave.Concept.1" })
        {
            // 查找父元素，这里一般有两种情况，第一种是剪取的情况下，第二种是幻灯片中直接插入时的情况。
            var parent = current.GetParent();
            // When a parent shape exists it is the one exported and whose id is returned, while
            // position and styles come from the inner shape.
            var id = parent ?? current;

            if (!PowerPoint.IsSupported) return null;

            var package = PowerPoint.CreatePackage();
            // Two random names joined by a dot give a unique base path inside the package folder;
            // the SVG is then looked for by prefix `path + ".svg"`.
            var path = Path.Combine(package.Folder.FullName, $"{Path.GetRandomFileName()}.{System.IO.Path.GetRandomFileName()}");
            var svgFilePath = $"{path}.svg";
            id.Export(path, PpShapeFormat.ppShapeFormatSVG);

            // This is the package folder itself, which is scanned for the exported file.
            var directory = svgFilePath.Parent();

            if (string.IsNullOrEmpty(directory)) return null;

            var imageFiles = Directory.GetFiles(directory);

            if (imageFiles.Length == 0) return null;

            // Falls back to a recent icon, then a recent insert, whose path contains the inner
            // shape's id; if none matches, `imageFile` is null and the read below throws.
            var imageFile = imageFiles
                                .FirstOrDefault(o => o.StartsWith(svgFilePath))
                            ?? Coordinator.SettingService.RecentIcons.FirstOrDefault(o => o.Path.Contains(current.Id.ToString()))?.Path
                            ?? Coordinator.SettingService.RecentInserts.FirstOrDefault(o => o.Path.Contains(current.Id.ToString()))?.Path
                ;

            // read xml
            var xml = File.ReadAllText(imageFile!);
            // Lazy capture of the first theme-colour attribute value; with no match, the group's
            // `Value` is an empty string rather than null.
            const string regexPattern = @"data-ispring-theme-color=""(?<theme>.*?)""";
            var match = new Regex(regexPattern).Match(xml);
            var colorName = match.Groups["theme"]?.Value;

            // Styles from child shapes come first, followed by the shape's own styles; a null
            // result from either call counts as an empty list.
            var styles = current.GetStyleFromChildren(out var middle) ?? [];

            styles.AddRange(current.GetStyleFromSelf(out var textStyle) ?? []);

            // The first file ending in ".cef" in the package folder, or null when there is none.
            var localPath = Directory.GetFiles(package.Folder.FullName)
                .FirstOrDefault(o => o.EndsWith(".cef"));

            // `OriginSlide` is the slide shown in the active window, and `Position` uses the inner
            // shape's bounds in points.
            var previewSlide = new GenerateSlidePreviewWpf(svgFilePath, colorName, styles)
            {
                Id = id.Id,
                OriginSlide = PowerPoint.Application.ActiveWindow.View.Slide,
                PackagePath = localPath,
                Position = new PositionData { Left = current.Left, Top = current.Top, Width = current.Width, Height = current.Height },
            };

            return previewSlide;
        }

        // Without a matching selection, the master stored by the last generation is returned once.
        var data = PowerPoint.Preferences.LastGeneratedMaster;

        if (data == null) return null;

        // Cleared so that a second call returns null until another master is stored.
        PowerPoint.Preferences.LastGeneratedMaster = null;


        // 由于需要信号在渲染插入与选择确认之间传递重新获取
        data = data with { Size = null };

        // The package file and its folder must exist; a missing folder returns null.
        var packageFile = data.PackageFile;

        var packageFolder = packageFile!.Folder;

        if (packageFolder == null) return null;

        var files = packageFolder.EnumerateFiles().ToArray();

        // With no mask the colour is the default `Color`, whose `ToArgb()` is 0; otherwise the
        // mask colour string is parsed as HTML colour text.
        var backGroundColor = data.Mask == null
            ? default
            : System.Drawing.ColorTranslator.FromHtml(data.Mask.Color);

        // `Area.Position` is read as [left, top] and `Area.Size` as [width, height].
        var generateSlide = new GenerateSlideWpf(data)
        {
            Position = new PositionData
            {
                Left = data.Area.Position![0],
                Top = data.Area.Position![1],
                Width = data.Area.Size![0],
                Height = data.Area.Size![1],
            },
            BackGroundColorArgb = backGroundColor.ToArgb()
        };
        return generateSlide;
    }

    #endregion Diagram

    #region Template

    /// <summary>
    /// 应用模板（从Client触发）
    /// </summary>
    /// <param name="config">模板配置（<see cref="PresentationApplyConfig"/>）</param>
    /// <returns></returns>
    public object ApplyTemplate(Message config)
        => NativeHelper.Try<PresentationApplyConfig>(config, ApplyTemplateAsync);

    /// <summary>
    /// Saving a presentation goes through extra path and lock checks and then reuses
    /// `ApplyTemplateAsync`.
    /// </summary>
    public object AddPresentation(Message config) =>
        NativeHelper.Try<PresentationApplyConfig>(config, AddPresentationAsync);

    /// <summary>
    /// Uses the two-type overload, so the `UploadResult` is returned to the caller.
    /// </summary>
    public object GetPresentationUploads(Message config) =>
        NativeHelper.Try<PresentationUploadConfig, UploadResult>(config, GetPresentationUploads);

    /// <summary>
    /// 应用模板到 WPS / PowerPoint文档中
    /// </summary>
    /// <param name="config">模板配置（<see cref="PresentationApplyConfig"/>）</param>
    /// <returns></returns>
    public async Task ApplyTemplateAsync(PresentationApplyConfig config)
    {
        var filePath = config.FilePath;

        // Nothing happens when there is neither a local file nor an id to download by.
        if (!File.Exists(filePath) && string.IsNullOrEmpty(config.Id)) return;

        // Downloads by id; the progress callback ignores updates, and `FilePath` passed below is
        // still the original config value.
        if (!File.Exists(filePath) && !string.IsNullOrEmpty(config.Id))
        {
            // 要下载的名称，应该使用包的名称
            await downloadManager.DownloadAsync(config.Id!, new Progress<DownloadProgressPipeMessage>(o =>
            {
            }));
        }

        // Applies with `Override` set and keeps the first `UsagePresentation` result, or null when
        // there is none; its `View` and `Scenes` feed the statistics record.
        var result = (await Coordinator.PresentationService!.ApplyAsync(config.Id!, o => o.Override = true, new CancellationToken(), new PresentationApply
        {
            Id = config.Id!,
            FilePath = config.FilePath!,
            Type = config.Type,
            Source = config.Source,
            Apply = config.Apply
        })).OfType<Worksheet.Presentation.UsagePresentation>().FirstOrDefault();


        try
        {
            // A statistics failure is submitted and logged but never fails the template
            // application.
            await Coordinator.StatisticsService.Record(o => o.ToPptTempDesign(config.LicenseType, result?.View, result?.Scenes), config.Id,
                CreateOptions());
        }
        catch (Exception ex)
        {
            ex.Submit();
            // ignored
            ex.Log();
        }

        static Option CreateOptions()
        {
            // The option is derived from the user's service level with an empty string argument.
            return Levels.Get(Setting.Profile.BasicInfo.ServiceLevel).ToOption(string.Empty);
        }
    }

    /// <summary>
    /// 另存模板到 WPS / PowerPoint文档中
    /// </summary>
    /// <param name="config">模板配置（<see cref="PresentationApplyConfig"/>）</param>
    /// <returns></returns>
    public async Task AddPresentationAsync(PresentationApplyConfig config)
    {
        var filePath = config.FilePath;
        var id = config.Id;

        // Exits early in three cases: no file and no id, no file and a remote path, or `IsLocked`
        // returns true for the path.
        if ((!File.Exists(filePath) && string.IsNullOrEmpty(id))
            || (!File.Exists(filePath) && FileAnalytics.Helpers.FileHelper.IsRemotePath(filePath))
            || IsLocked(filePath)) return;
        // Downloads by id when the local file is missing.
        if (!File.Exists(filePath) && !string.IsNullOrEmpty(id))
        {
            // 要下载的名称，应该使用包的名称
            await downloadManager.DownloadAsync(id!, new Progress<DownloadProgressPipeMessage>(o =>
            {
            }));
            Log(Texts.ZhCN.PresentationDownloadProgress);
        }

        Log($"{id}/{filePath}");

        // `ApplyTemplateAsync` repeats its own file and id checks, so it downloads again if the
        // file is still absent at `filePath`.
        await ApplyTemplateAsync(config with { FilePath = filePath });
    }

    /// <summary>
    /// Parses each upload's `Data2` as a scenes master, in upload order, so `Masters[i]` belongs to
    /// `List[i]`; then sets each master's default local path.
    /// </summary>
    public async Task<UploadResult> GetPresentationUploads(PresentationUploadConfig config)
    {
        await Task.CompletedTask;

        var uploads = UploadHelper.GetUploads(config.Type, config.Url);

        var masters = uploads.Select(o => Data.Uploaded.ScenesMaster.Parse(o.Data2)).ToArray();

        foreach (var master in masters)
        {
            master.Local = master.ResolveDefaultLocalPresentationPath();
        }

        return new UploadResult { List = uploads, Masters = masters };
    }

    #endregion Templates

    #region Shapes

    /// <summary>
    /// Adding maps to `Apply`, replacing to `ShapeApply`, and the plural commands map to
    /// `ApplyShapes` and `ShapesApply`.
    /// </summary>
    public object AddShape(Message config) => NativeHelper.Try<ShapeApplyConfig>(config, AddShapeAsync);

    public object AddShapes(Message config) => NativeHelper.Try<ShapesApplyConfig>(config, AddShapesAsync);

    public object ReplaceShape(Message config) => NativeHelper.Try<ShapeApplyConfig>(config, ReplaceShapeAsync);

    public object ReplaceShapes(Message config) => NativeHelper.Try<ShapesApplyConfig>(config, ReplaceShapesAsync);

    public object GetShapeUploads(Message config) =>
        NativeHelper.Try<ShapeUploadConfig, UploadResult>(config, GetShapeUploadsAsync);

    public object GetShapesUploads(Message config) =>
        NativeHelper.Try<ShapeUploadConfig, UploadResult>(config, GetShapesUploadsAsync);

    /// <summary>
    /// 快速添加并且处理尺寸
    /// </summary>
    /// <param name="config"></param>
    /// <returns></returns>
    public async Task AddShapeAsync(ShapeApplyConfig config)
    {
        await Apply(config);
    }

    /// <summary>
    /// 快速添加多个形状并且处理尺寸
    /// </summary>
    /// <param name="config"></param>
    /// <returns></returns>
    public async Task AddShapesAsync(ShapesApplyConfig config)
    {
        await ApplyShapes(config);
    }

    /// <summary>
    /// 快速替换并且处理尺寸
    /// </summary>
    /// <param name="config"></param>
    /// <returns></returns>
    public async Task ReplaceShapeAsync(ShapeApplyConfig config)
    {
        await ShapeApply(config);
    }

    /// <summary>
    /// 快速替换多个形状并且处理尺寸
    /// </summary>
    /// <param name="config"></param>
    /// <returns></returns>
    public async Task ReplaceShapesAsync(ShapesApplyConfig config)
    {
        await ShapesApply(config);
    }

    /// <summary>
    /// The single and plural shape listings give identical results.
    /// </summary>
    public async Task<UploadResult> GetShapeUploadsAsync(ShapeUploadConfig config)
    {
        return await GetShapesUploadsAsync(config);
    }

    public async Task<UploadResult> GetShapesUploadsAsync(ShapeUploadConfig config)
    {
        await Task.CompletedTask;

        // Returns empty lists without reading uploads when PowerPoint is unsupported, because the
        // active presentation is needed below.
        if (!PowerPoint.IsSupported)
            return new UploadResult { List = [], Masters = [] };

        var uploads = UploadHelper.GetUploads(config.Type, config.Url);

        var masters = uploads.Select(o => Data.Uploaded.ShapeMaster.Parse(o.Data2)).ToArray();
        var presentation = PowerPoint.Application.ActivePresentation;
        // The slide size comes from the active presentation's page setup and is used as the target
        // canvas for refitting.
        var slideSize = new Size(presentation.PageSetup.SlideWidth, presentation.PageSetup.SlideHeight);

        foreach (var master in masters)
        {
            var metadata = master.Metadata;

            // Masters without metadata are returned unchanged.
            if (metadata == null) continue;

            // Only masters that lack a stored `Size` are refitted; each such master downloads its
            // SVG from the CDN to read its dimensions.
            if (metadata.Area.Size == null)
            {
                // 重新计算
                var svgFilePath = await downloadManager.DownloadAsync(metadata.Cdn!);

                var size = new Size(metadata.Area.Width, metadata.Area.Height);
                var cdnSize = MasterImageConverter.GetSizeFromSvgFile(svgFilePath);
                // The rectangle starts at the origin, so both anchors are 0 and the result is the
                // stored size times one scale; `widthPercent` and `heightPercent` therefore both
                // equal that scale.
                var rect = ComputeFittedRect(slideSize, new Rect(0, 0, size.Width, size.Height), cdnSize);
                var widthPercent = rect.Width / size.Width;
                var heightPercent = rect.Height / size.Height;

                // Only the listed `Area` fields change; `Size` is stored as [height, width].
                master.Metadata = metadata with
                {
                    Area = metadata.Area with
                    {
                        Width = (float)rect.Width,
                        Height = (float)rect.Height,
                        Left = metadata.Area.Left * widthPercent,
                        Top = metadata.Area.Top * heightPercent,
                        Size = [rect.Height, rect.Width]
                    }
                };
            }
        }

        return new UploadResult { List = uploads, Masters = masters };
    }

    #endregion Shapes

    #region Picture

    /// <summary>
    /// Adding a picture uses the `AddPicture(PictureApplyConfig)` overload, while replacing reuses
    /// `Apply`.
    /// </summary>
    public object AddPicture(Message config) => NativeHelper.Try<PictureApplyConfig>(config, AddPictureAsync);
    public object ReplacePicture(Message config) => NativeHelper.Try<PictureApplyConfig>(config, ReplacePictureAsync);

    public object GetPictureUploads(Message config) =>
        NativeHelper.Try<PictureUploadConfig, UploadResult>(config, GetPictureUploadsAsync);

    /// <summary>
    /// 快速添加并且处理尺寸
    /// </summary>
    /// <param name="config"></param>
    /// <returns></returns>
    public async Task AddPictureAsync(PictureApplyConfig config)
    {
        await AddPicture(config);
    }

    /// <summary>
    /// 快速替换并且处理尺寸
    /// </summary>
    /// <param name="config"></param>
    /// <returns></returns>
    public async Task ReplacePictureAsync(PictureApplyConfig config)
    {
        await Apply(config);
    }


    /// <summary>
    /// Parses each upload's `Data2` as a picture master without any refitting.
    /// </summary>
    public async Task<UploadResult> GetPictureUploadsAsync(PictureUploadConfig config)
    {
        await Task.CompletedTask;

        var uploads = UploadHelper.GetUploads(config.Type, config.Url);

        var masters = uploads.Select(o => Data.Uploaded.PictureMaster.Parse(o.Data2)).ToArray();

        return new UploadResult { List = uploads, Masters = masters };
    }

    #endregion Picture

    #region Media

    /// <summary>
    /// Media adding goes straight to `ApplyMedia` with the typed config.
    /// </summary>
    public object AddMedia(Message config) => NativeHelper.Try<MediaApplyConfig>(config, AddMediaAsync);

    /// <summary>
    /// 快速添加媒体并且处理尺寸
    /// </summary>
    /// <param name="config"></param>
    /// <returns></returns>
    public async Task AddMediaAsync(MediaApplyConfig config)
    {
        await ApplyMedia(config);
    }

    #endregion Media

    #region Slides

    /// <summary>
    /// Slide adding goes straight to `ApplySlide` with the typed config.
    /// </summary>
    public object AddSlide(Message config) => NativeHelper.Try<SlideApplyConfig>(config, AddSlideAsync);

    public object GetSlideUploads(Message config) =>
        NativeHelper.Try<SlideUploadConfig, UploadResult>(config, GetSlideUploadsAsync);

    /// <summary>
    /// 快速添加并且处理尺寸
    /// </summary>
    /// <param name="config"></param>
    /// <returns></returns>
    public async Task AddSlideAsync(SlideApplyConfig config)
    {
        await ApplySlide(config);
    }


    public async Task<UploadResult> GetSlideUploadsAsync(SlideUploadConfig config)
    {
        await Task.CompletedTask;

        var uploads = UploadHelper.GetUploads(config.Type, config.Url);

        var masters = uploads.Select(o => Data.Uploaded.SlideMaster.Parse(o.Data2)).ToArray();

        foreach (var master in masters)
        {
            // Only masters without a stored `Size` are refitted.
            if (master.Metadata.Area.Size == null)
            {
                // 重新计算
                var rectangle = new
                {
                    Width = 1,
                    Height = 1
                };

                var size = new Size(master.Metadata.Area.Width, master.Metadata.Area.Height);
                // Both sides are divided by the same value, so the target is square; only its
                // aspect ratio of 1 affects the scale.
                var cdnSize = new Size((double)rectangle.Width / 36000, (double)rectangle.Height / 36000);
                // The canvas here is `PowerPoint.Width` and `PowerPoint.Height`, not the active
                // presentation's page setup used for shapes.
                var rect = ComputeFittedRect(new Size(PowerPoint.Width, PowerPoint.Height), new Rect(0, 0, size.Width, size.Height), cdnSize);
                var widthPercent = rect.Width / size.Width;
                var heightPercent = rect.Height / size.Height;

                var area = master.Metadata.Area;
                // `Area` is replaced by a new `PositionData`, so any area field not set here takes
                // its default value instead of being carried over.
                master.Metadata = master.Metadata with
                {
                    Area = new PositionData
                    {
                        Height = (float)rect.Height,
                        Left = area.Left * widthPercent,
                        Top = area.Top * heightPercent,
                        Width = (float)rect.Width,
                        Size = [rect.Height, rect.Width]
                    }
                };
            }
        }

        return new UploadResult { List = uploads, Masters = masters };
    }

    #endregion Slides

    #region PPT Color Scheme

    public partial record ColorSchemeApplyConfig(string? FilePath, ColorSchemeScope Scope) : ApplyConfig(FilePath);

    /// <summary>
    /// Returns when there is neither a file nor an id; unlike templates, nothing is downloaded here
    /// before applying.
    /// </summary>
    public async Task ApplyColorSchemeAsync(ColorSchemeApplyConfig config)
    {
        var filePath = config.FilePath;

        if (!File.Exists(filePath) && string.IsNullOrEmpty(config.Id)) return;

        // Applies to the running PowerPoint application with `Override` set, passing the scope and
        // the `ApplyColorScheme` method group as `ApplyFile`.
        await Coordinator.ColorSchemeService!.ApplyAsync(config.Id!, PowerPoint.Application, o => o.Override = true, new ColorSchemeApply
        {
            Id = config.Id!,
            FilePath = config.FilePath!,
            Type = config.Type,
            Apply = config.Apply,
            Scope = config.Scope,
            ApplyFile = ApplyColorScheme
        });
    }


    public async Task<UploadResult> GetColorSchemeUploadsAsync(ColorSchemeUploadConfig config)
    {
        await Task.CompletedTask;

        var uploads = UploadHelper.GetUploads(config.Type, config.Url);

        var masters = uploads.Select(o => Data.Uploaded.ColorSchemeMaster.Parse(o.Data2)).ToArray();

        foreach (var master in masters)
        {
            // The preview image is mapped through the download manager before the default local
            // path is set.
            master.PreviewImageFile = downloadManager.Url(master.PreviewImage);

            master.Local = master.ResolveDefaultLocalPresentationPath();
        }

        return new UploadResult { List = uploads, Masters = masters };
    }


    public object ApplyColorScheme(Message config) =>
        NativeHelper.Try<ColorSchemeApplyConfig>(config, ApplyColorSchemeAsync);

    public object GetColorSchemeUploads(Message config) =>
        NativeHelper.Try<ColorSchemeUploadConfig, UploadResult>(config, GetColorSchemeUploadsAsync);

    #endregion PPT Color Scheme

    #region Generate, uploads of the selection, appbar

    /// <summary>
    /// These commands pass typed configs to the same-named handlers; the ones with two type
    /// parameters also return an `UploadResult`.
    /// </summary>
    public object Generate(Message config) => NativeHelper.Try<GenerateSlide>(config, Generate);

    public object UploadShapes(Message config) => NativeHelper.Try<ShapeUploadConfig, UploadResult>(config, UploadShapes);

    public object UploadPresentation(Message config) => NativeHelper.Try<PresentationUploadConfig, UploadResult>(config, UploadPresentation);

    public object UploadPictures(Message config) => NativeHelper.Try<PictureUploadConfig, UploadResult>(config, UploadPictures);

    public object Shape(Message config) => NativeHelper.Try<ShapeUploadConfig, UploadResult>(config, Shape);

    public object Slides(Message config) => NativeHelper.Try<SlideUploadConfig, UploadResult>(config, Slides);

    public object GetUploadData(Message config) => NativeHelper.Try(config, GetUploadData);

    public object Appbar(Message config) => NativeHelper.Try(config, Appbar);

    #endregion Generate, uploads of the selection, appbar

    private static GeneratePlaceholder ParsePlaceholder(Shape shape)
    {
        // Matches alternative text of the form "v:" + name + optional digits + the shape id. For
        // example, with id 12, "v:Name212" gives name "Name" and digits "2", because backtracking
        // leaves "12" for the id.
        var match = new Regex($@"^v:(?<plc>.*?)(?<index>\d*){(uint)shape.Id}$").Match(shape.AlternativeText);

        if (!match.Success)
        {
            return null;
        }

        // Group 1 is the `plc` group, because .NET numbers named groups after unnamed ones and
        // this pattern has none; a name that is not an enum member returns null.
        if (!Enum.TryParse<GeneratePlaceholderType>(match.Groups[1].Value, out var type))
        {
            return null;
        }

        // The digits are 1-based: "2" becomes index 1 and no digits become 0; "0" would become -1.
        var index = int.TryParse(match.Groups["index"].Value, out var temp) ? temp - 1 : 0;
        // The placeholder's text is the shape's text frame content, or null when the shape has no
        // text frame.
        var emoji = shape.HasTextFrame == MsoTriState.msoTrue ? shape.TextFrame2.TextRange.Text : null;

        return new GeneratePlaceholder(type, index, emoji);
    }

    /// <summary>
    /// Maps a rectangle from an `original` canvas onto a canvas of `size`, keeping the rectangle's
    /// aspect ratio and its relative placement; an empty rectangle gives `Rect.Empty`.
    /// </summary>
    private static Rect ComputeFittedRect(Size original, Rect rectangle, Size size)
    {
        if (rectangle.IsEmpty) return Rect.Empty;

        var originalWidth = original.Width;
        var originalHeight = original.Height;

        // 元素在原始画布中的相对位置
        var left = rectangle.X / originalWidth;
        // Edges are expressed as fractions of the canvas, so zero canvas dimensions would give
        // infinite or NaN values.
        var top = rectangle.Y / originalHeight;
        var width = rectangle.Width / originalWidth;
        var height = rectangle.Height / originalHeight;
        var right = 1d - left - width;
        var bottom = 1d - top - height;

        // 贴近边缘时保持贴边，否则居中
        var minHorizontal = new[] { left, right, 0.02 }.Min();
        // Anchor 0 keeps the left edge, 1 keeps the right edge, and 0.5 centres inside the
        // original share. A margin under 0.02 sticks to its edge; if left and right tie below
        // 0.02, left wins. A margin exactly 0.02 counts as centred.
        var horizontalAnchor = minHorizontal.Equals(0.02) ? 0.5 : !minHorizontal.Equals(left) ? 1 : 0;
        var minVertical = new[] { top, bottom, 0.02 }.Min();
        var verticalAnchor = minVertical.Equals(0.02) ? 0.5 : !minVertical.Equals(top) ? 1 : 0;

        // Scales by the axis that fits. For original 960x540 and target 720x540, 720/540 = 1.33 is
        // not above 1.78, so scale = 720/960 = 0.75.
        var scale = size.Width / size.Height > originalWidth / originalHeight
            ? size.Height / originalHeight
            : size.Width / originalWidth;

        var scaledWidth = rectangle.Width * scale;
        var scaledHeight = rectangle.Height * scale;

        // For rectangle (0, 100, 480, 270) on 960x540, the left anchor is 0 and the vertical
        // anchor is 0.5. So x = 0 and y = 540*0.185 + (270 - 202.5)*0.5 = 133.75, giving (0,
        // 133.75, 360, 202.5).
        var x = size.Width * left + (size.Width * width - scaledWidth) * horizontalAnchor;
        var y = size.Height * top + (size.Height * height - scaledHeight) * verticalAnchor;

        return new Rect(x, y, scaledWidth, scaledHeight);
    }
}
