/*
 * Code-behind for a WPF user control with no logic of its own; its constructor only runs
 * InitializeComponent, which loads the control's XAML markup.
 */
namespace garriTra.Client.Views.Login {
    using System.Windows;
    using System.Windows.Controls;
    
    
    /// <summary>
    /// EnterpriseLoginView
    /// </summary>
    public partial class EnterpriseLoginView : System.Windows.Controls.UserControl {
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public EnterpriseLoginView() {
            this.InitializeComponent();
        }
    }
}
