/*
 * Code-behind for a WPF user control carrying no state; constructing it only runs
 * InitializeComponent, so its behavior comes entirely from XAML.
 */
namespace garriTra.Client.Views.Profile {
    using System.Windows;
    using System.Windows.Controls;
    
    
    /// <summary>
    /// MyInviteView
    /// </summary>
    public partial class MyInviteView : System.Windows.Controls.UserControl {
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MyInviteView() {
            this.InitializeComponent();
        }
    }
}
