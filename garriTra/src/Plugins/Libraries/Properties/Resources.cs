/*
 * Gives the Libraries plugin typed access to its localized strings. Each static property asks one
 * shared ResourceManager for the value stored under a key equal to the property's name, using the
 * culture held in Culture. The manager is built on the first read of any property and then kept,
 * so no setup call is needed before reading a string. Setting Culture changes the language of
 * every later read from this class, but not from ResourcesEx, which has its own manager and
 * culture.
 */
namespace garriTra.Plugins.Libraries.Properties {
    using System.Resources;
    
    
    /// <summary>
    /// The debugger attribute on the next line makes stepping into any property read skip these
    /// getters and stay in the calling code.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        
        /// <summary>
        /// Cached manager shared by every property; it stays null until ResourceManager is first
        /// read, and after that it is never replaced.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture handed to every lookup; while it is null, the manager uses the reading thread's
        /// CurrentUICulture at each call, so the language follows the UI culture of whichever
        /// thread reads a property.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Internal, so no code outside this assembly creates instances; every member is static, so
        /// an instance would hold no state.
        /// </summary>
        internal Resources() {
        }
        
        /// <summary>
        /// Hidden from ordinary IntelliSense lists, because callers normally read the string
        /// properties rather than the manager.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The first read of any string property reaches this check with the field still
                // null and builds the manager; every later read skips the check's body and reuses
                // it.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resource name in this assembly; if it
                    // does not, the first GetString call throws MissingManifestResourceException
                    // instead of returning null.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("garriTra.Plugins.Libraries.Properties.Resources", typeof(Resources).Assembly);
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
        
        /// <summary>
        /// Every property below follows the same pattern: the key equals the property name, and
        /// GetString returns null when no resource set in the fallback chain holds that key, so a
        /// renamed entry shows up as a null string at the call site, not as an exception.
        /// </summary>
        public static string ColorLibrary_ApplyToAllSlides {
            get {
                return ResourceManager.GetString("ColorLibrary_ApplyToAllSlides", resourceCulture);
            }
        }
        
        public static string ColorLibrary_ApplyToSelectedSlides {
            get {
                return ResourceManager.GetString("ColorLibrary_ApplyToSelectedSlides", resourceCulture);
            }
        }
        
        public static string ColorLibrary_DeleteColorScheme {
            get {
                return ResourceManager.GetString("ColorLibrary_DeleteColorScheme", resourceCulture);
            }
        }
        
        public static string ColorLibrary_EditColorScheme {
            get {
                return ResourceManager.GetString("ColorLibrary_EditColorScheme", resourceCulture);
            }
        }
        
        public static string ColorLibrary_NewColorScheme {
            get {
                return ResourceManager.GetString("ColorLibrary_NewColorScheme", resourceCulture);
            }
        }
        
        public static string ColorLibrary_OpenFileLocation {
            get {
                return ResourceManager.GetString("ColorLibrary_OpenFileLocation", resourceCulture);
            }
        }
        
        /// <summary>
        /// These keys join a type name and a member name with an underscore; twelve such members
        /// have strings here, from Accent1 through Light2, and no other member of that set has a
        /// property.
        /// </summary>
        public static string MsoThemeColorSchemeIndex_msoThemeAccent1 {
            get {
                return ResourceManager.GetString("MsoThemeColorSchemeIndex_msoThemeAccent1", resourceCulture);
            }
        }
        
        public static string MsoThemeColorSchemeIndex_msoThemeAccent2 {
            get {
                return ResourceManager.GetString("MsoThemeColorSchemeIndex_msoThemeAccent2", resourceCulture);
            }
        }
        
        public static string MsoThemeColorSchemeIndex_msoThemeAccent3 {
            get {
                return ResourceManager.GetString("MsoThemeColorSchemeIndex_msoThemeAccent3", resourceCulture);
            }
        }
        
        public static string MsoThemeColorSchemeIndex_msoThemeAccent4 {
            get {
                return ResourceManager.GetString("MsoThemeColorSchemeIndex_msoThemeAccent4", resourceCulture);
            }
        }
        
        public static string MsoThemeColorSchemeIndex_msoThemeAccent5 {
            get {
                return ResourceManager.GetString("MsoThemeColorSchemeIndex_msoThemeAccent5", resourceCulture);
            }
        }
        
        public static string MsoThemeColorSchemeIndex_msoThemeAccent6 {
            get {
                return ResourceManager.GetString("MsoThemeColorSchemeIndex_msoThemeAccent6", resourceCulture);
            }
        }
        
        public static string MsoThemeColorSchemeIndex_msoThemeDark1 {
            get {
                return ResourceManager.GetString("MsoThemeColorSchemeIndex_msoThemeDark1", resourceCulture);
            }
        }
        
        public static string MsoThemeColorSchemeIndex_msoThemeDark2 {
            get {
                return ResourceManager.GetString("MsoThemeColorSchemeIndex_msoThemeDark2", resourceCulture);
            }
        }
        
        public static string MsoThemeColorSchemeIndex_msoThemeFollowedHyperlink {
            get {
                return ResourceManager.GetString("MsoThemeColorSchemeIndex_msoThemeFollowedHyperlink", resourceCulture);
            }
        }
        
        public static string MsoThemeColorSchemeIndex_msoThemeHyperlink {
            get {
                return ResourceManager.GetString("MsoThemeColorSchemeIndex_msoThemeHyperlink", resourceCulture);
            }
        }
        
        public static string MsoThemeColorSchemeIndex_msoThemeLight1 {
            get {
                return ResourceManager.GetString("MsoThemeColorSchemeIndex_msoThemeLight1", resourceCulture);
            }
        }
        
        public static string MsoThemeColorSchemeIndex_msoThemeLight2 {
            get {
                return ResourceManager.GetString("MsoThemeColorSchemeIndex_msoThemeLight2", resourceCulture);
            }
        }
        
        /// <summary>
        /// The SmartDiagramLibraryEditor strings and the three SmartDiagramLibrary strings after
        /// them come from the same manager as the color library strings, so only the key prefix
        /// keeps them apart.
        /// </summary>
        public static string SmartDiagramLibraryEditor_Add {
            get {
                return ResourceManager.GetString("SmartDiagramLibraryEditor_Add", resourceCulture);
            }
        }
        
        public static string SmartDiagramLibraryEditor_Advanced {
            get {
                return ResourceManager.GetString("SmartDiagramLibraryEditor_Advanced", resourceCulture);
            }
        }
        
        public static string SmartDiagramLibraryEditor_DecimalDigits {
            get {
                return ResourceManager.GetString("SmartDiagramLibraryEditor_DecimalDigits", resourceCulture);
            }
        }
        
        public static string SmartDiagramLibraryEditor_Delete {
            get {
                return ResourceManager.GetString("SmartDiagramLibraryEditor_Delete", resourceCulture);
            }
        }
        
        public static string SmartDiagramLibraryEditor_EmptyDescription {
            get {
                return ResourceManager.GetString("SmartDiagramLibraryEditor_EmptyDescription", resourceCulture);
            }
        }
        
        public static string SmartDiagramLibraryEditor_EmptyTitle {
            get {
                return ResourceManager.GetString("SmartDiagramLibraryEditor_EmptyTitle", resourceCulture);
            }
        }
        
        public static string SmartDiagramLibraryEditor_HidePercent {
            get {
                return ResourceManager.GetString("SmartDiagramLibraryEditor_HidePercent", resourceCulture);
            }
        }
        
        public static string SmartDiagramLibraryEditor_HideText {
            get {
                return ResourceManager.GetString("SmartDiagramLibraryEditor_HideText", resourceCulture);
            }
        }
        
        public static string SmartDiagramLibraryEditor_Maximum {
            get {
                return ResourceManager.GetString("SmartDiagramLibraryEditor_Maximum", resourceCulture);
            }
        }
        
        public static string SmartDiagramLibraryEditor_SelectIcons {
            get {
                return ResourceManager.GetString("SmartDiagramLibraryEditor_SelectIcons", resourceCulture);
            }
        }
        
        public static string SmartDiagramLibraryEditor_SeriesLabel {
            get {
                return ResourceManager.GetString("SmartDiagramLibraryEditor_SeriesLabel", resourceCulture);
            }
        }
        
        public static string SmartDiagramLibraryEditor_ValueLabel {
            get {
                return ResourceManager.GetString("SmartDiagramLibraryEditor_ValueLabel", resourceCulture);
            }
        }
        
        public static string SmartDiagramLibrary_Editor {
            get {
                return ResourceManager.GetString("SmartDiagramLibrary_Editor", resourceCulture);
            }
        }
        
        public static string SmartDiagramLibrary_Minimum {
            get {
                return ResourceManager.GetString("SmartDiagramLibrary_Minimum", resourceCulture);
            }
        }
        
        public static string SmartDiagramLibrary_Open {
            get {
                return ResourceManager.GetString("SmartDiagramLibrary_Open", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and InvalidSlides have no constant in ResourcesKeys, so code that looks strings
        /// up through those constants cannot reach them; these properties are the way to read them.
        /// </summary>
        public static string PhraseFileNotFound {
            get {
                return ResourceManager.GetString("PhraseFileNotFound", resourceCulture);
            }
        }
        
        public static string InvalidSlides {
            get {
                return ResourceManager.GetString("InvalidSlides", resourceCulture);
            }
        }
    }
}
