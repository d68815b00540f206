#pragma warning disable 1591

namespace garriTra.Plugins.Tween.Properties {
    
    
    /// <summary>
    ///   Содержит строго типизированные ключи ресурсов.
    /// </summary>
    public class ResourcesExKeys {
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        public const string RibbonButtonTween_Image = "RibbonButtonTween_Image";
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        public const string Tween_Tutorial_1 = "Tween_Tutorial_1";
    }
}
#pragma warning restore 1591
