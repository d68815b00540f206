/*
 * Describes a title-area button as an icon, a tooltip and the command it runs, in a record that
 * Json.NET can rebuild.
 */
using MvvmCross.Commands;
using garriTra.Themes.Extensions.Controls;
using Newtonsoft.Json;

namespace garriTra.Plugins.DesignTools.ViewModels.Modules
{
    public record TitleCommandButton
    {
        /// <summary>
        /// Json.NET matches these parameters to properties by name; ToolTip and Command have no
        /// setter, so only this constructor fills them.
        /// </summary>
        [JsonConstructor]
        public TitleCommandButton(PackIconKind icon, string toolTip, IMvxCommand command)
        {
            this.Icon = icon;
            this.ToolTip = toolTip;
            this.Command = command;
        }

        /// <summary>
        /// 图标
        /// </summary>
        public PackIconKind Icon { get; set; }

        /// <summary>
        /// 工具提示
        /// </summary>
        public string ToolTip { get; }

        /// <summary>
        /// 命令
        /// </summary>
        public IMvxCommand Command { get; }
    }
}
