/*
 * Code-behind for the vector module's user control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.DesignTools.Views.Modules
{
	/// <summary>
	/// VectorView.xaml 的交互逻辑
	/// </summary>
    public partial class VectorView : UserControl
	{
		public VectorView()
		{
			InitializeComponent();
		}

    }
}
