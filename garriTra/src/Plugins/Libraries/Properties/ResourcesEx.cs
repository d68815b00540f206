/*
 * Gives typed access to a bitmap kept in a resource file separate from the plugin's strings,
 * through its own lazily built ResourceManager and its own Culture field. As a result, setting
 * Resources.Culture has no effect on the image returned here.
 */
namespace garriTra.Plugins.Libraries.Properties {
    using System.Resources;
    
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    public class ResourcesEx {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ResourcesEx() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name differs from the one in Resources, so this manager reads only
                    // the ResourcesEx resources.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("garriTra.Plugins.Libraries.Properties.ResourcesEx", typeof(ResourcesEx).Assembly);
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
        
        public static System.Drawing.Bitmap SmartDiagramEditor_Tutorial_1 {
            get {
                // GetObject returns object: a missing entry casts to a null Bitmap, while an entry
                // of another type throws InvalidCastException at the cast.
                object obj = ResourceManager.GetObject("SmartDiagramEditor_Tutorial_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
    
    /// <summary>
    /// Holds the key of the one bitmap, equal to the property name, for code that looks the image
    /// up through the manager directly.
    /// </summary>
    public class ResourcesExKeys {
        
        public const string SmartDiagramEditor_Tutorial_1 = "SmartDiagramEditor_Tutorial_1";
    }
}
