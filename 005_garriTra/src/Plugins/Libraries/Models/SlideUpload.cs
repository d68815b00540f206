#nullable enable
using garriTra.Plugins.Libraries.Shared;

namespace garriTra.Plugins.Libraries.Models;

/// <summary>
/// Adds no members; every field comes from Upload, so only the record type tells slide uploads
/// apart.
/// </summary>
public record SlideUpload : Upload
{
}
