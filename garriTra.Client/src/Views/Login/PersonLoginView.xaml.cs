/*
 * Code-behind for a WPF user control that holds no state or behavior; the constructor just calls
 * InitializeComponent to build the tree from XAML.
 */
namespace garriTra.Client.Views.Login {
    using System.Windows;
    using System.Windows.Controls;
    
    
    /// <summary>
    /// PersonLoginView
    /// </summary>
    public partial class PersonLoginView : System.Windows.Controls.UserControl {
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public PersonLoginView() {
            this.InitializeComponent();
        }
    }
}
