/*
 * An immutable settings record: auto-start flag, unit and the list of tool kinds to show.
 * Newtonsoft.Json builds it through the marked constructor.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace garriTra.Plugins.DesignTools.Models
{
    /// <summary>
    /// 设置信息
    /// </summary>
    public class UserSettings
    {
        private readonly bool isAutoStart;
        private readonly Unit unit;
        private readonly List<DesignToolsKind> visibilityKinds;

        /// <summary>
        /// The defaults are auto-start on and centimetres. VisibilityKinds stays null, not an empty
        /// list.
        /// </summary>
        public UserSettings() : this(true, Unit.Centimeter, default)
        {
        }

        /// <summary>
        /// Newtonsoft.Json calls this constructor when deserializing, because the properties have
        /// no setters.
        /// </summary>
        [JsonConstructor]
        public UserSettings(bool isAutoStart = true, Unit unit = Unit.Centimeter, List<DesignToolsKind> visibilityKinds = default)
        {
            this.isAutoStart = isAutoStart;
            this.unit = unit;
            // The caller's list reference is stored as is, so later changes to that list show
            // through VisibilityKinds.
            this.visibilityKinds = visibilityKinds;
        }

        /// <summary>
        /// 是否自动启动功能
        /// </summary>
        public bool IsAutoStart => isAutoStart;

        /// <summary>
        /// 数据的单位
        /// </summary>
        public Unit Unit => unit;

        /// <summary>
        /// Dock Tools中需要显示的工具集合。
        /// </summary>
        public List<DesignToolsKind> VisibilityKinds => visibilityKinds;

    }
}
