using System.Collections.Generic;

namespace garriTra.Plugins.Libraries.Shared;

/// <summary>
/// Equality compares the Uploads reference, not its items, so separate equal lists differ.
/// </summary>
public record UploadResult(IEnumerable<Upload> Uploads);
