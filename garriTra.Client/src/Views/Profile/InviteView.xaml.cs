/*
 * Code-behind for a WPF user control without logic; the constructor only loads the XAML markup by
 * calling InitializeComponent.
 */
namespace garriTra.Client.Views.Profile {
    using System.Windows;
    using System.Windows.Controls;
    
    
    /// <summary>
    /// InviteView
    /// </summary>
    public partial class InviteView : System.Windows.Controls.UserControl {
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public InviteView() {
            this.InitializeComponent();
        }
    }
}
