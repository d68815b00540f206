/*
 * Code-behind for a WPF user control with no members besides its constructor, which calls
 * InitializeComponent to load the matching XAML.
 */
namespace garriTra.Client.Views.Profile {
    using System.Windows;
    using System.Windows.Controls;
    
    
    /// <summary>
    /// BindingView
    /// </summary>
    public partial class BindingView : System.Windows.Controls.UserControl {
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public BindingView() {
            this.InitializeComponent();
        }
    }
}
