/*
 * Code-behind for the main animation-sequence view, which Plugin hands to the host when the ribbon
 * button is clicked; the constructor only loads the XAML content.
 */
using garriTra.Plugins.AnimationSequence.Helpers;
using garriTra.Plugins.AnimationSequence.Models;
using System.Windows.Controls;
using ComValueType = garriTra.Helpers.ComHelper.ValueType;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.AnimationSequence.Views
{
    /// <summary>
    /// AnimationSequenceView.xaml 的交互逻辑
    /// </summary>
    public partial class AnimationSequenceView : UserControl
    {
        public AnimationSequenceView()
        {
            InitializeComponent();
        }
    }
}
