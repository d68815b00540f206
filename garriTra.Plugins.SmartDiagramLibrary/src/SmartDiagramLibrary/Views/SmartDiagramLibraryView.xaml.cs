/*
 * Code-behind for the library view; the constructor just loads its XAML content through
 * InitializeComponent and adds no other logic.
 */
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;

namespace garriTra.Plugins.SmartDiagramLibrary.Views
{
    /// <summary>
    /// SmartDiagramLibraryView.xaml 的交互逻辑
    /// </summary>
    public partial class SmartDiagramLibraryView : UserControl
    {
        public SmartDiagramLibraryView()
        {
            InitializeComponent();
        }
    }
}
