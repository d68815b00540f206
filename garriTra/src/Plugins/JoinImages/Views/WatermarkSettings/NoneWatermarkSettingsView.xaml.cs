/*
 * User control code-behind whose constructor only loads its XAML markup.
 */
#nullable enable
using System.Windows.Controls;

namespace garriTra.Plugins.JoinImages.Views.WatermarkSettings;

public partial class NoneWatermarkSettingsView : UserControl
{
    public NoneWatermarkSettingsView()
    {
        InitializeComponent();
    }
}
