/*
 * Code-behind for a WPF user control with no code of its own; the constructor just calls
 * InitializeComponent to load its XAML.
 */
namespace garriTra.Client.Views.Profile {
    using System.Windows;
    using System.Windows.Controls;
    
    
    /// <summary>
    /// PremiumView
    /// </summary>
    public partial class PremiumView : System.Windows.Controls.UserControl {
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public PremiumView() {
            this.InitializeComponent();
        }
    }
}
