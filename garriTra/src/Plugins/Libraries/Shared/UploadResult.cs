using System.Collections.Generic;

namespace garriTra.Plugins.Libraries.Shared;

/// <summary>
/// Equality compares the Uploads reference, not its items, so separate equal lists differ.
/// Uploads are made here; List and Masters are what the server lists.
/// </summary>
public record UploadResult(IEnumerable<Upload> Uploads)
{
    public UploadResult() : this((IEnumerable<Upload>)null)
    {
    }

    public IEnumerable<object> List { get; init; }

    public IEnumerable<object> Masters { get; init; }
}
