using System;

namespace garriTra.Plugins.AnimationSequence.Models
{
    /// <summary>
    /// 效果值设置类型
    /// </summary>
    public enum ValueSettingType
    {
        /// <summary>
        /// 算数 平均值
        /// </summary>
        Arithmetic, 
        /// <summary>
        /// 等比
        /// </summary>
        Geometric, 
        /// <summary>
        /// 随机 
        /// </summary>
        Random,
        /// <summary>
        /// 自定义
        /// </summary>
        Custom
    }
}
