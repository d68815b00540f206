namespace garriTra.Plugins.CompressPresentation.Properties {
    
    
    /// <summary>
    ///   The plug-in's string table (Resources.resx), with the members its code and views read.
    /// </summary>
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("garriTra.Plugins.CompressPresentation.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string CompressImagesTitle => ResourceManager.GetString("CompressImagesTitle", resourceCulture);
        
        public static string CompressPresentation_CompressImages => ResourceManager.GetString("CompressPresentation_CompressImages", resourceCulture);
        
        public static string CompressPresentation_ImageQuality => ResourceManager.GetString("CompressPresentation_ImageQuality", resourceCulture);
        
        public static string CompressPresentation_Apply => ResourceManager.GetString("CompressPresentation_Apply", resourceCulture);
        
        public static string CompressPresentation_Restart => ResourceManager.GetString("CompressPresentation_Restart", resourceCulture);
        
        public static string CompressPresentation_Result => ResourceManager.GetString("CompressPresentation_Result", resourceCulture);
        
        public static string RibbonButtonCompressPresentation_Label => ResourceManager.GetString("RibbonButtonCompressPresentation_Label", resourceCulture);
        
        public static System.Drawing.Bitmap RibbonButtonCompressPresentation_Image => (System.Drawing.Bitmap)ResourceManager.GetObject("RibbonButtonCompressPresentation_Image", resourceCulture);
        
        public static string SaveAsFilter => ResourceManager.GetString("SaveAsFilter", resourceCulture);
        
        public static string SaveAsTitle => ResourceManager.GetString("SaveAsTitle", resourceCulture);
    }
}
