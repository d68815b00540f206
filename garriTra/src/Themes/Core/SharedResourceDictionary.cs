/*
 * Lets many resource dictionaries that name the same Source share one loaded copy at run time. The
 * first dictionary set to a given URI loads it and registers itself in a static cache, and each
 * later one merges that cached instance instead of loading again. The designer keeps normal
 * loading.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace garriTra.Themes.Core
{
    /// <summary>
    /// 提供共享资源字典的管理功能，支持在运行时缓存和复用已加载的资源
    /// </summary>
    public class SharedResourceDictionary : ResourceDictionary
    {
        /// <summary>
        /// 存储所有共享资源字典的静态缓存
        /// </summary>
        public static Dictionary<Uri, ResourceDictionary> SharedDictionaries { get; } =
            new Dictionary<Uri, ResourceDictionary>();

        /// <summary>
        /// 当前资源字典的源URI
        /// </summary>
        private Uri _sourceUri;

        /// <summary>
        /// 获取或设置资源字典的来源路径
        /// </summary>
        /// <remarks>
        /// 在DesignMode下使用原生功能（替代文件或package URI）。
        /// 在RuntimeMode下使用共享资源字典的缓存功能。
        /// </remarks>
        public new Uri Source
        {
            // At run time the stored URI is returned because base.Source stays unset on
            // dictionaries that merged a cached copy.
            get => DesignerProperties.GetIsInDesignMode(new DependencyObject()) ? base.Source : _sourceUri;
            set
            {
                // A null Source is ignored, leaving any earlier value in place.
                if (value == null) return;

                if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                {
                    base.Source = value;
                    return;
                }

                _sourceUri = value;

                if (!SharedDictionaries.ContainsKey(value))
                {
                    base.Source = value;
                    SharedDictionaries.Add(value, this);
                }
                else
                {
                    MergedDictionaries.Add(SharedDictionaries[value]);
                }
            }
        }
    }

}
