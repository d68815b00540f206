namespace garriTra.Client {
    using System;
    
    
    /// <summary>
    /// ProductInfos
    /// </summary>
    public static class ProductInfos {
        
        public const string ProductPublisher = "lorneRix";
        
        public const string ProductName = "lorneRix Tools";
        
        public const string ProductDescription = "lorneRix，让PPT设计简单起来！";
        
        public const string ProductVersion = "3.4.4";
        
        public static readonly global::System.Version Version;
        
        public const string ProductCopyright = "Copyright © 2016-2018 示例软件公司";
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static ProductInfos() {
            // The text is separate from ProductVersion, so both must change together; Version
            // compares parts as numbers, so 3.4.10 would sort after 3.4.4.
            Version = new global::System.Version("3.4.4");
        }
    }
}
