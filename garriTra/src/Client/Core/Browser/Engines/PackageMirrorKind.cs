/*
 * Package source choices; NuGet is 0, so a default value selects it.
 */
namespace garriTra.Client.Core.Browser.Engines
{
    public enum PackageMirrorKind
    {
        NuGet,
        HuaweiCloud,
        TencentCloud,
        Gitee
    }
}
