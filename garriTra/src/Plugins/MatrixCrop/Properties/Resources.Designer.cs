namespace garriTra.Plugins.MatrixCrop.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("garriTra.Plugins.MatrixCrop.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string MatrixCrop_EmptyDescription {
            get {
                return ResourceManager.GetString("MatrixCrop_EmptyDescription", resourceCulture);
            }
        }
        
        public static string MatrixCrop_EmptyTitle {
            get {
                return ResourceManager.GetString("MatrixCrop_EmptyTitle", resourceCulture);
            }
        }
        
        public static string MatrixCrop_Help {
            get {
                return ResourceManager.GetString("MatrixCrop_Help", resourceCulture);
            }
        }
        
        public static string MatrixCrop_HorizontalCountHeader {
            get {
                return ResourceManager.GetString("MatrixCrop_HorizontalCountHeader", resourceCulture);
            }
        }
        
        public static string MatrixCrop_HorizontalSpaceHeader {
            get {
                return ResourceManager.GetString("MatrixCrop_HorizontalSpaceHeader", resourceCulture);
            }
        }
        
        public static string MatrixCrop_VerticalCountHeader {
            get {
                return ResourceManager.GetString("MatrixCrop_VerticalCountHeader", resourceCulture);
            }
        }
        
        public static string MatrixCrop_VerticalSpaceHeader {
            get {
                return ResourceManager.GetString("MatrixCrop_VerticalSpaceHeader", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap RibbonButtonMatrixCrop_Image {
            get {
                object obj = ResourceManager.GetObject("RibbonButtonMatrixCrop_Image", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string RibbonButtonMatrixCrop_Label {
            get {
                return ResourceManager.GetString("RibbonButtonMatrixCrop_Label", resourceCulture);
            }
        }
    }
}
