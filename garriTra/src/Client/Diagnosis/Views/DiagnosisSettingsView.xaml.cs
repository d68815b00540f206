/*
 * Code-behind for the view bound to DiagnosisSettingsViewModel; its constructor only loads the
 * layout defined in XAML.
 */
using garriTra.Client.Diagnosis.ViewModels;
using garriTra.Themes.Extensions.Mvx.Views;

namespace garriTra.Client.Diagnosis.Views
{
    public partial class DiagnosisSettingsView : MetroMvxView<DiagnosisSettingsViewModel>
    {
        public DiagnosisSettingsView()
        {
            InitializeComponent();
        }
    }
}
