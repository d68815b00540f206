/*
 * MetroWindow subclass whose constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;

namespace garriTra.Controls.Controls {
    public partial class DialogCoordinatorWindow : MahApps.Metro.Controls.MetroWindow {
        public DialogCoordinatorWindow() {
            InitializeComponent();
        }
    }
}
