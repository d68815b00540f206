using garriTra.Themes.Extensions.Models.Ribbon;
using Microsoft.Office.Core;

namespace garriTra.Managers
{
    /// <summary>
    /// 在线右键菜单管理: the context-menu entries of Uri come from the web service like the ribbon
    /// buttons; Type is the kind of menu control and Zindex its place in the context menu.
    /// </summary>
    public record ContextMenusOnlineManager(string Uri, string ControlIdPrefix, int Count = 1, MsoControlType Type = MsoControlType.msoControlButton, int Zindex = 0)
        : RibbonButtonsOnlineManager(Uri, ControlIdPrefix, Count);
}
