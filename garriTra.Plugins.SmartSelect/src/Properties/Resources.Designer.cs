namespace garriTra.Plugins.SmartSelect.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл ресурсов и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("garriTra.Plugins.SmartSelect.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Переопределяет свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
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
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap RibbonButtonSmartSelect_Image {
            get {
                object obj = ResourceManager.GetObject("RibbonButtonSmartSelect_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку.
        /// </summary>
        public static string RibbonButtonSmartSelect_Label {
            get {
                return ResourceManager.GetString("RibbonButtonSmartSelect_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку.
        /// </summary>
        public static string SmartSelect_Deselect {
            get {
                return ResourceManager.GetString("SmartSelect_Deselect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку.
        /// </summary>
        public static string SmartSelect_EmptyDescription {
            get {
                return ResourceManager.GetString("SmartSelect_EmptyDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку.
        /// </summary>
        public static string SmartSelect_EmptyTitle {
            get {
                return ResourceManager.GetString("SmartSelect_EmptyTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку.
        /// </summary>
        public static string SmartSelect_Inverse {
            get {
                return ResourceManager.GetString("SmartSelect_Inverse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку.
        /// </summary>
        public static string SmartSelect_Select {
            get {
                return ResourceManager.GetString("SmartSelect_Select", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку.
        /// </summary>
        public static string SmartSelect_SelectKindHeader {
            get {
                return ResourceManager.GetString("SmartSelect_SelectKindHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку.
        /// </summary>
        public static string SmartSelect_Tolerance {
            get {
                return ResourceManager.GetString("SmartSelect_Tolerance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку.
        /// </summary>
        public static string SmartShapeStyle_AutoShapeType {
            get {
                return ResourceManager.GetString("SmartShapeStyle_AutoShapeType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку.
        /// </summary>
        public static string SmartShapeStyle_AutoShapeType_ToolTip {
            get {
                return ResourceManager.GetString("SmartShapeStyle_AutoShapeType_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку.
        /// </summary>
        public static string SmartShapeStyle_FillForeColor {
            get {
                return ResourceManager.GetString("SmartShapeStyle_FillForeColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку.
        /// </summary>
        public static string SmartShapeStyle_FillType {
            get {
                return ResourceManager.GetString("SmartShapeStyle_FillType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку.
        /// </summary>
        public static string SmartShapeStyle_FillType_ToolTip {
            get {
                return ResourceManager.GetString("SmartShapeStyle_FillType_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку.
        /// </summary>
        public static string SmartShapeStyle_LineColor {
            get {
                return ResourceManager.GetString("SmartShapeStyle_LineColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку.
        /// </summary>
        public static string SmartShapeStyle_LineWeight {
            get {
                return ResourceManager.GetString("SmartShapeStyle_LineWeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку.
        /// </summary>
        public static string SmartShapeStyle_Opacity {
            get {
                return ResourceManager.GetString("SmartShapeStyle_Opacity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку.
        /// </summary>
        public static string SmartShapeStyle_TextColor {
            get {
                return ResourceManager.GetString("SmartShapeStyle_TextColor", resourceCulture);
            }
        }
    }
}
