using System;

namespace garriTra.Core.Product
{
    public static class ProductInfos
    {
        /// <summary>
        /// 发布商
        /// </summary>
        public const string ProductPublisher = "lorneRix";

        /// <summary>
        /// 产品名称
        /// </summary>
        public const string ProductName = "lorneRix Tools";

        /// <summary>
        /// 产品描述
        /// </summary>
        public const string ProductDescription = "lorneRix，让PPT设计简单起来！";

        /// <summary>
        /// 产品版本号
        /// </summary>
        public const string ProductVersion = "2.0.4";

        /// <summary>
        /// 版权
        /// </summary>
        public const string ProductCopyRight = "Copyright © 2017 示例软件有限公司";

        /// <summary>
        /// 编译版本
        /// </summary>
        public readonly static Version Version = new Version(ProductVersion + ".0");
    }
}
