/*
 * Code-behind for a WPF user control with nothing beyond construction; InitializeComponent loads
 * its XAML, and all layout and content live in that markup.
 */
namespace garriTra.Client.Views.Login {
    using System.Windows;
    using System.Windows.Controls;
    
    
    /// <summary>
    /// SocialLoginView
    /// </summary>
    public partial class SocialLoginView : System.Windows.Controls.UserControl {
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SocialLoginView() {
            this.InitializeComponent();
        }
    }
}
