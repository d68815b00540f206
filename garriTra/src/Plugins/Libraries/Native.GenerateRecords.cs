/*
 * Declares nested records in the partial Native class describing generated slides: each
 * GenerateSlide pairs a layout and note with placeholders, beside color scheme configuration
 * records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using AddinExpress.PP;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using garriTra.Helpers;
using garriTra.Models.Plugin;
using garriTra.Plugins.Libraries.Shared;
using Microsoft.VisualBasic;
using Newtonsoft.Json;
using NLog;
using Vanara.PInvoke;
using Form = System.Windows.Forms.Form;

namespace garriTra.Plugins.Libraries;

public partial class Native : INative
{
    #region Types

    public partial record ColorSchemeApplyConfig;

    /// <summary>
    /// Adds no members beyond those inherited from UploadConfig.
    /// </summary>
    public record ColorSchemeUploadConfig : UploadConfig;

    /// <summary>
    /// The record puts no range or format rule on Index or Data.
    /// </summary>
    public record GeneratePlaceholder(GeneratePlaceholderType Type, int Index, string Data);
    
    /// <summary>
    /// Equality compares Type and File by value.
    /// </summary>
    public record GenerateLayout(GenerateLayoutType Type, string File);

    public partial record GenerateSlide(int Index, GenerateLayout Layout, string Note, List<GeneratePlaceholder> Placeholders);

    #endregion
}
