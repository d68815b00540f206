namespace garriTra.Plugins.Outline
{
    /// <summary>
    /// 插件序号: ThisAddin builds the plug-ins in this order (AI is 102).
    /// </summary>
    internal static class PluginComponents
    {
        internal static class PID
        {
            internal const int OUTLINE = 103;
        }
    }
}
