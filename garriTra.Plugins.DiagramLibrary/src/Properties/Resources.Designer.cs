namespace garriTra.Plugins.DiagramLibrary.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("garriTra.Plugins.DiagramLibrary.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 图示库.
        /// </summary>
        public static string DiagramLibrary {
            get {
                return ResourceManager.GetString("DiagramLibrary", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 图示库.
        /// </summary>
        public static string RibbonButtonDiagramLibrary_Label {
            get {
                return ResourceManager.GetString("RibbonButtonDiagramLibrary_Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to RibbonButtonDiagramLibrary_Image.
        /// </summary>
        public static string RibbonButtonDiagramLibrary_Image {
            get {
                return ResourceManager.GetString("RibbonButtonDiagramLibrary_Image", resourceCulture);
            }
        }
    }
}
