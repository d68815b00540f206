using System;

namespace garriTra.Plugins.AnimationSequence.Models
{
    /// <summary>
    /// 值类型
    /// </summary>
    public enum ValueType
    {
        /// <summary>
        /// 延迟
        /// </summary>
        Delay,
        /// <summary>
        /// 期间
        /// </summary>
        Duration,
    }
}
