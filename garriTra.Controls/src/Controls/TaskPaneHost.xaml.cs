/*
 * A scroll viewer whose content Grid collects child elements; AddChild appends each element to
 * that Grid's children in call order.
 */
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Controls.Controls
{
    /// <summary>
    /// Interaction logic for TaskPaneHost.xaml
    /// </summary>
    public partial class TaskPaneHost : ScrollViewer
    {

        public TaskPaneHost()
        {
            InitializeComponent();
        }

        public void AddChild(UIElement element)
        {
            Grid.Children.Add(element);
        }
        
    }
}
