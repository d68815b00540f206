#nullable enable
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.TextHelper;
using garriTra.Plugins.Libraries.Models;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.Libraries.Helpers;

/// <summary>
/// 智能图示的配置存在组合形状的替代文字中, 以压缩文本保存
/// </summary>
public static class SmartDiagramConfigHelper
{
    public static string? GetSmartDiagramConfig(this Shape shape) => shape.GetAlternativeText();

    public static void SetSmartDiagramConfig(this Shape shape, string config) => shape.SetAlternativeText(config);

    public static string EncodeConfig(this string config) => CompressorHelper.CompressString(config);

    public static string? DecodeConfig(this string config) => CompressorHelper.DecompressString(config);

    /// <summary>
    /// True for a grouped shape that holds a smart diagram config; config is its decoded text.
    /// </summary>
    public static bool IsSmartDiagramShape(this Shape shape, out string config) => SmartDiagramModel.TryGetConfig(shape, out config);

    public static bool IsSmartDiagram(this Shape shape, out string config) => SmartDiagramModel.TryGetConfig(shape, out config);

    /// <summary>
    /// The model read from the shape's config, else null.
    /// </summary>
    public static SmartDiagramModel? AsSmartDiagram(this Shape shape) => SmartDiagramModel.FromShape(shape);
}
