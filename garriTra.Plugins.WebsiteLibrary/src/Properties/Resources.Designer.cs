namespace garriTra.Plugins.WebsiteLibrary.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("garriTra.Plugins.WebsiteLibrary.Properties.Resources", typeof(Resources).Assembly);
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
        ///   Looks up a localized string similar to 正在加载 {0}.
        /// </summary>
        public static string Progress_LoadingContentX {
            get {
                return ResourceManager.GetString("Progress_LoadingContentX", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 网站库.
        /// </summary>
        public static string RibbonButtonWebsiteLibrary_Label {
            get {
                return ResourceManager.GetString("RibbonButtonWebsiteLibrary_Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to announcements.
        /// </summary>
        public static string Tag_Announcements {
            get {
                return ResourceManager.GetString("Tag_Announcements", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to tutorials.
        /// </summary>
        public static string Tag_Tutorials {
            get {
                return ResourceManager.GetString("Tag_Tutorials", resourceCulture);
            }
        }
    }
}
