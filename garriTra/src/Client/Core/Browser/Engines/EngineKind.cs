/*
 * Browser engine choices; DotNetBrowser is 0, so a default value selects it.
 */
namespace garriTra.Client.Core.Browser.Engines
{
    public enum EngineKind
    {
        DotNetBrowser,
        WebView2,
        CefSharp
    }
}
