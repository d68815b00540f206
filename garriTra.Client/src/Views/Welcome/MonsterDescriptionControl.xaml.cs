/*
 * A WPF user control that exposes three string dependency properties for an image source, a title
 * and a description, so that callers can set, bind or style them in XAML. The static constructor
 * registers all three before any instance exists. Each CLR property then only casts the result of
 * GetValue, or passes the value to SetValue, on its registered property.
 */
namespace garriTra.Client.Views.Welcome {
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    
    
    /// <summary>
    /// MonsterDescriptionControl
    /// </summary>
    public partial class MonsterDescriptionControl : System.Windows.Controls.UserControl {
        
        /// <summary>
        /// Typed as string rather than ImageSource, so whatever is set here is stored as text, and
        /// any image loading depends on how the value is used.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ImageSourceProperty;
        
        public static readonly System.Windows.DependencyProperty TitleProperty;
        
        public static readonly System.Windows.DependencyProperty DescriptionProperty;
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MonsterDescriptionControl() {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// XAML bindings and styles reach the value through the dependency property system
        /// directly, not through these wrappers, so logic added to the getters or setters would not
        /// run for them.
        /// </summary>
        public string ImageSource {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(this.GetValue(MonsterDescriptionControl.ImageSourceProperty)));
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.SetValue(MonsterDescriptionControl.ImageSourceProperty, value);
            }
        }
        
        public string Title {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(this.GetValue(MonsterDescriptionControl.TitleProperty)));
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.SetValue(MonsterDescriptionControl.TitleProperty, value);
            }
        }
        
        public string Description {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(this.GetValue(MonsterDescriptionControl.DescriptionProperty)));
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.SetValue(MonsterDescriptionControl.DescriptionProperty, value);
            }
        }
        
        /// <summary>
        /// Runs once, before the type is first used, so these fields are set before any instance
        /// reads them; registering the same name twice for this owner type throws, so each Register
        /// call must happen only here.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static MonsterDescriptionControl() {
            // A null default makes each property read as null until it is set, and the metadata
            // has no change callback, so setting a value triggers no extra code here.
            MonsterDescriptionControl.ImageSourceProperty = global::System.Windows.DependencyProperty.Register("ImageSource", typeof(string), typeof(garriTra.Client.Views.Welcome.MonsterDescriptionControl), new System.Windows.PropertyMetadata(null));
            MonsterDescriptionControl.TitleProperty = global::System.Windows.DependencyProperty.Register("Title", typeof(string), typeof(garriTra.Client.Views.Welcome.MonsterDescriptionControl), new System.Windows.PropertyMetadata(null));
            MonsterDescriptionControl.DescriptionProperty = global::System.Windows.DependencyProperty.Register("Description", typeof(string), typeof(garriTra.Client.Views.Welcome.MonsterDescriptionControl), new System.Windows.PropertyMetadata(null));
        }
    }
}
