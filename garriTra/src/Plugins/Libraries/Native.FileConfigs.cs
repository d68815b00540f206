/*
 * Nested record types of Native describe file inputs: upload configurations carry an array of file
 * paths, while apply configurations carry one path passed to the ApplyConfig base.
 */
using System.IO.Compression;
using System.Runtime.Remoting;
using System.Windows;
using AddinExpress.MSO;
using AddinExpress.PP;
using DocumentFormat.OpenXml.Packaging;
using DotNetBrowser.Wpf;
using garriTra.Models.Plugin;
using garriTra.Plugins.Libraries.Shared;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using ShapeRange = Microsoft.Office.Interop.PowerPoint.ShapeRange;

namespace garriTra.Plugins.Libraries;

public partial class Native : INative
{
    /// <summary>
    /// Record equality compares the Files array by reference, not by its contents.
    /// </summary>
    public record PictureUploadConfig(string[] Files) : UploadConfig;
    public partial record PresentationUploadConfig(string[] Files) : UploadConfig;
    /// <summary>
    /// Each apply record forwards FilePath unchanged to ApplyConfig, so only the record type
    /// distinguishes presentation, picture and media.
    /// </summary>
    public record PresentationApplyConfig(string FilePath) : ApplyConfig(FilePath);
    public record PictureApplyConfig(string FilePath) : ApplyConfig(FilePath);
    public record MediaApplyConfig(string FilePath) : ApplyConfig(FilePath);
    public partial record GenerateSlide;
}
