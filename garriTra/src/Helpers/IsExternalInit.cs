// ReSharper disable once CheckNamespace
namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// .NET Framework 4.8 中缺少此类型；record 与 init 访问器需要它。
    /// </summary>
    internal static class IsExternalInit
    {
    }
}
